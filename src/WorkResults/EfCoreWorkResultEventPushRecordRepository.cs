/*
 * Finds the push record for one work result. It works through an ABP Entity Framework Core
 * repository over the standard-work context interface and adds this one lookup to the inherited
 * create, read, update and delete operations.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.WorkResults;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.WorkResults
{
    public class EfCoreWorkResultEventPushRecordRepository : EfCoreRepository<IStandardWorkDbContext, WorkResultEventPushRecord, Guid>, IWorkResultEventPushRecordRepository
    {
        public EfCoreWorkResultEventPushRecordRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        public async Task<WorkResultEventPushRecord?> FindByResultIdAsync(Guid workResultId)
        {
            // Returns null when no record has this work result id. The query has no ordering, so
            // if several rows match, which one comes back is up to the database.
            return await (await GetQueryableAsync()).Where(x => x.WorkResultId == workResultId).FirstOrDefaultAsync();
        }
    }
}

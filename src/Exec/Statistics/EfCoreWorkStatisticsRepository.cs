/*
 * Reads per-work statistics rows through the base Entity Framework Core repository, adding a
 * lookup by work id.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Statistics;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.Statistics
{
    public class EfCoreWorkStatisticsRepository : EfCoreRepository<IStandardWorkDbContext, WorkStatistics, Guid>, IWorkStatisticsRepository
    {
        public EfCoreWorkStatisticsRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }
        public async Task<WorkStatistics> FindByWorkIdAsync(Guid workId, CancellationToken cancellationToken = default)
        {
            // Gives the first row with this work id, or null when there is none. The caller's
            // token goes through GetCancellationToken before the query runs.
            return await (await GetQueryableAsync()).Where(x => x.WorkId == workId).FirstOrDefaultAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }
    }
}

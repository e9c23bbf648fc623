/*
 * Queries work records from the standard-work DbContext by token, by a set of ids and by time
 * window. The window queries keep only records that begin at or after begin and end at or before
 * end. The listing can also eager-load each record's Work and its Details through the
 * IncludeDetails extension declared below.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.WorkDesign.Works;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System.Threading;

namespace Jalrinix.StandardWork.Works
{
    public class EfCoreWorkRecordRepository : EfCoreRepository<StandardWorkDbContext, WorkRecord, Guid>, IWorkRecordRepository
    {
        public EfCoreWorkRecordRepository(IDbContextProvider<StandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        public async Task<WorkRecord?> FindAsync(string token)
        {
            // Returns null when no record carries this token.
            return await (await GetQueryableAsync()).Where(x => x.Token == token).FirstOrDefaultAsync();
        }

        public async Task<int> GetCountAsync(DateTime begin, DateTime end, CancellationToken cancellationToken = default)
        {
            // A record counts only when it lies wholly inside the window. For example, with begin
            // 08:00 and end 12:00, a record from 07:30 to 09:00 is left out even though it
            // overlaps the window.
            return await (await GetQueryableAsync()).Where(x => x.BeginTime >= begin && x.EndTime <= end).CountAsync(GetCancellationToken(cancellationToken));
        }

        public async Task<List<WorkRecord>> GetListAllAsync(params Guid[] ids)
        {
            // EF Core turns Contains over ids into an IN list, and an empty array yields an empty
            // list. GetCancellationToken() with no argument falls back to the ambient token from
            // ABP.
            return await (await GetQueryableAsync()).Where(x => ids.Contains(x.Id)).ToListAsync(GetCancellationToken());
        }

        public async Task<List<WorkRecord>> GetListAsync(DateTime begin, DateTime end, string? sorting = null, int maxResultCount = int.MaxValue, int skipCount = 0, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            // The steps run as filter, optional include, sort and page. Sorting must come before
            // PageBy so that skip and take work on a fixed order; with no sorting given, records
            // come in ascending BeginTime.
            return await (await GetQueryableAsync()).Where(x => x.BeginTime >= begin && x.EndTime <= end).IncludeDetails(includeDetails).OrderBy(sorting ?? nameof(WorkRecord.BeginTime)).PageBy(skipCount, maxResultCount).ToListAsync(GetCancellationToken(cancellationToken));
        }
    }

    public static class EfCoreWorkRecordRepositoryExtensions
    {
        public static IQueryable<WorkRecord> IncludeDetails(this IQueryable<WorkRecord> query, bool includeDetails = false)
        {
            // When details are off, the query is returned unchanged, so callers can chain this
            // call unconditionally. Otherwise it loads Work and then Work's Details.
            if (!includeDetails)
            {
                return query;
            }
            return query.Include(x => x.Work).ThenInclude(x => x.Details);
        }
    }
}

/*
 * Queries InspectItemResult rows, each keyed by work, device, inspect item and work-result
 * identity, through ABP's EF Core repository base. Every method starts from the same queryable,
 * narrows it with fixed Where clauses and with WhereIf clauses that apply only when their
 * condition holds, then counts or lists the rows. Methods marked AsNoTracking return entities the
 * unit of work does not track, so edits to them are not saved.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Result;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.EntityFrameworkCore
{
    public class EfCoreInspectItemResultRepository : EfCoreRepository<IStandardWorkDbContext, InspectItemResult, Guid>, IInspectItemResultRepository
    {
        public EfCoreInspectItemResultRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        /// <summary>
        /// Both ids must match; the first row is taken with no ordering, and null comes back when
        /// none match.
        /// </summary>
        public async Task<InspectItemResult> FindAsync(Guid inspectItemId, Guid workResultIdentity, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync()).FirstOrDefaultAsync(x => x.InspectItemId == inspectItemId && x.WorkResultIdentity== workResultIdentity, GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Counts every row with the given work-result identity, with no other filter.
        /// </summary>
        public async Task<int> GetCountAsync(Guid workResultIdentity, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync()).Where(x => x.WorkResultIdentity == workResultIdentity).CountAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Each null id skips its filter, so all defaults count every row. The filter text is never
        /// compared with a column: any non-empty value, "x" or "abc" alike, only drops rows whose
        /// ImportanceLevel is the string "0".
        /// </summary>
        public async Task<long> GetCountAsync(Guid? workId = null, Guid? deviceId = null, Guid? workResultIdentity = null, string filter = "", CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .WhereIf(workId.HasValue,x=>x.WorkId == workId)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId)
                .WhereIf(workResultIdentity.HasValue, x => x.WorkResultIdentity == workResultIdentity)
                .WhereIf(!filter.IsNullOrEmpty(), x=>x.ImportanceLevel != "0")
                .CountAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the count overload's filters plus inspectItemId, so with inspectItemId unset the
        /// count and the pages agree. sorting is a System.Linq.Dynamic.Core expression such as
        /// "InspectTime desc"; a blank one falls back to InspectTime ascending. PageBy skips then
        /// takes, so skipCount 20 and maxResultCount 10 give rows 21 to 30.
        /// </summary>
        public async Task<IList<InspectItemResult>> GetListAsync(Guid? workId = null, Guid? deviceId = null, Guid? workResultIdentity = null, Guid? inspectItemId = null, string sorting = "InspectTime asc", string filter = "", int maxResultCount = int.MaxValue, int skipCount = 0, CancellationToken cancellationToken = default)

        {
            return await (
                await GetQueryableAsync())
                .WhereIf(workId.HasValue, x => x.WorkId == workId)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId)
                .WhereIf(workResultIdentity.HasValue, x => x.WorkResultIdentity== workResultIdentity)
                .WhereIf(inspectItemId.HasValue, x => x.InspectItemId == inspectItemId)
                .WhereIf(!filter.IsNullOrEmpty(), x=>x.ImportanceLevel !="0")
                .OrderBy(sorting.IsNullOrWhiteSpace() ? nameof(InspectItemResult.InspectTime) : sorting)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }
        /// <summary>
        /// Returns tracked entities for one work-result identity, in no set order.
        /// </summary>
        public async Task<IList<InspectItemResult>> GetListByResultAsync(Guid workResultIdentity,
            CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .Where(x => x.WorkResultIdentity == workResultIdentity)
                .ToListAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Device and work-result identity must both match; results are not tracked.
        /// </summary>
        public async Task<IList<InspectItemResult>> GetListbyDeviceIdAsync(Guid deviceId,
            Guid identity,
            CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
            .Where(x => x.DeviceId == deviceId && x.WorkResultIdentity == identity)
            .AsNoTracking()
            .ToListAsync(GetCancellationToken(cancellationToken))
            .ConfigureAwait(false);
        }

        /// <summary>
        /// Both bounds are exclusive: with start 08:00 and end 09:00, rows stamped exactly 08:00 or
        /// 09:00 are left out.
        /// </summary>
        public async Task<IList<InspectItemResult>> GetHistoryDataAsync(Guid workId, DateTime start, DateTime end, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .Where(x => x.WorkId == workId)
                .Where(x => x.InspectTime < end && x.InspectTime > start)
                .AsNoTracking()
                .ToListAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The time window applies only when both start and end are given; if either is null, every
        /// row for the device comes back.
        /// </summary>
        public async Task<IList<InspectItemResult>> GetListbyDeviceAsync(Guid deviceId, DateTime? start = null, DateTime? end = null, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .Where(x => x.DeviceId == deviceId)
                .WhereIf(start != null && end != null, x => x.InspectTime < end && x.InspectTime > start)
                .AsNoTracking()
                .ToListAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// identity is required, while workId and deviceId narrow the result only when set;
        /// entities come back tracked.
        /// </summary>
        public async Task<IList<InspectItemResult>> GetListbyIdentityAsync(Guid identity, Guid? workId = null,
            Guid? deviceId = null, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
            .Where(x => x.WorkResultIdentity == identity)
            .WhereIf(workId.HasValue, x => x.WorkId == workId)
            .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId)
            .ToListAsync(GetCancellationToken(cancellationToken))
            .ConfigureAwait(false);
        }
    }
}

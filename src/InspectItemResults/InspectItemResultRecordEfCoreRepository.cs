/*
 * Looks up inspection-item result records by item and work result, by item name and day, or by
 * name within a time range. Each method starts from the tracked repository queryable, adds Where
 * filters and runs the query. The single-record lookups return the first match or null without any
 * ordering, so when duplicates exist the row that is returned is not fixed.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.Result;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.InspectItemResults
{
    public class InspectItemResultRecordEfCoreRepository : EfCoreRepository<IStandardWorkDbContext, InspectItemResultRecord, Guid>, IInspectItemResultRecordRepository
    {
        public InspectItemResultRecordEfCoreRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        /// <summary>
        /// Both keys are nullable columns, so rows where either key is missing never match.
        /// </summary>
        public async Task<InspectItemResultRecord> FindAsync(Guid inspectItemId, Guid workResultIdentity, CancellationToken cancellationToken = default)
        {
            // The optional token is passed through GetCancellationToken, which may fall back to an
            // ambient token when none is given.
            return await (from x in (await GetQueryableAsync()).Where(x => x.InspectItemId.HasValue && x.InspectItemId.Value == inspectItemId) where x.WorkResultIdentity.HasValue && x.WorkResultIdentity.Value == workResultIdentity select x).FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
        }

        /// <summary>
        /// Matches on the calendar day only, so an inspectTime at 14:30 finds a record from 08:00
        /// on the same date; this overload takes no cancellation token.
        /// </summary>
        public async Task<InspectItemResultRecord> FindAsync(string name, DateTime inspectTime)
        {
            return await (from x in await GetQueryableAsync()
                          where x.InspectItemName == name && x.InspectTime.Date == inspectTime.Date
                          select x).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Note the parameter order of max before min; both bounds are inclusive, so passing them
        /// swapped returns nothing.
        /// </summary>
        public async Task<List<InspectItemResultRecord>> GetListByNamesAsync(DateTime max, DateTime min, List<string> names, CancellationToken cancellationToken = default)
        {
            // A null names list skips the name filter, whereas an empty list matches no rows,
            // because Contains is then always false.
            return await (await GetQueryableAsync()).Where(x => x.InspectTime >= min && x.InspectTime <= max).WhereIf(names != null, x => names.Contains(x.InspectItemName))
                .ToListAsync(GetCancellationToken(cancellationToken));
        }
    }
}

/*
 * Reads inspect results from the database with optional filters. GetListAsync and GetCountAsync
 * both run their arguments through ApplyFilter, so a page and its total count match the same rows.
 * The other queries each build their own filters. Most list queries load the FileTokens collection
 * with each result; FindAsync does not.
 */
using Jalrinix.Common.Abstractions;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.InspectResults;
using Jalrinix.StandardWork.Exec.Inspects;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.InspectResults
{
    public class EfCoreInspectResultRepository : EfCoreRepository<IStandardWorkDbContext, Exec.InspectResults.InspectResult, Guid>, IInspectResultRepository
    {
        public EfCoreInspectResultRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        /// <summary>
        /// Results are paged after ordering by sorting, a Dynamic LINQ order that is CreationTime
        /// when blank, so pages stay stable between calls; the defaults of skip 0 and int.MaxValue
        /// return every match.
        /// </summary>
        public async Task<List<InspectResult>> GetListAsync(Guid? workId = null, Guid? deviceId = null, Guid? inspectItemId = null,
            Guid? workResultIdentity = null, NoteType? type = null, string sorting = null, int maxResultCount = int.MaxValue, int skipCount = 0,
            CancellationToken cancellationToken = default)
        {
            // The same filter is applied in GetCountAsync, so the count covers every row that
            // paging can return.
            var queryable = ApplyFilter(await GetQueryableAsync(), workId, deviceId, inspectItemId, workResultIdentity, type);

            // FileTokens are loaded with each result. As an example of paging, skipCount 20 with
            // maxResultCount 10 returns the 21st to 30th rows in sort order.
            return await queryable
                .Include(x=>x.FileTokens)
                .OrderBy(sorting.IsNullOrWhiteSpace() ? nameof(InspectResult.CreationTime) : sorting)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync(cancellationToken).ConfigureAwait(false);
        }

        public async Task<long> GetCountAsync(Guid? workId = null, Guid? deviceId = null, Guid? inspectItemId = null,
            Guid? workResultIdentity = null, NoteType? type = null, CancellationToken cancellationToken = default)
        {
            var queryable = ApplyFilter(await GetQueryableAsync(), workId, deviceId, inspectItemId, workResultIdentity, type);

            // The count is a long, and the token passes through GetCancellationToken before it is
            // used.
            return await queryable.LongCountAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Each filter applies only when its argument has a value. With no arguments, the query
        /// comes back unchanged. For the nullable id columns, the filter also requires the column
        /// to have a value, so rows with a null WorkId are left out whenever workId is given.
        /// </summary>
        protected virtual IQueryable<InspectResult> ApplyFilter(
           IQueryable<InspectResult> query,
           Guid? workId = null,
           Guid? deviceId = null,
           Guid? inspectItemId = null,
           Guid? workResultIdentity = null,
           NoteType? type = null
       )
        {
            return query
                .WhereIf(type.HasValue, e => e.NoteType == type.Value)
                .WhereIf(workId.HasValue, e => e.WorkId.HasValue && e.WorkId.Value == workId.Value)
                .WhereIf(deviceId.HasValue, e => e.DeviceId.HasValue && e.DeviceId.Value == deviceId.Value)
                .WhereIf(inspectItemId.HasValue, e => e.InspectItemId.HasValue && e.InspectItemId.Value == inspectItemId.Value)
                .WhereIf(workResultIdentity.HasValue, e => e.WorkResultIdentity == workResultIdentity.Value);
        }

        /// <summary>
        /// Returns every result under one work result identity, with FileTokens, in no set order;
        /// if none match, the list is empty.
        /// </summary>
        public async Task<List<Exec.InspectResults.InspectResult>> GetListByResultAsync(Guid workResultIdentity, CancellationToken cancellationToken = default)
        {
            var queryable = await GetQueryableAsync();
            return await queryable
                .Include(x => x.FileTokens)
                .Where(x => x.WorkResultIdentity == workResultIdentity)
                .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Gives the first result matching the identity and any given ids, or null when none match.
        /// FileTokens are not loaded here, unlike in the list queries.
        /// </summary>
        public async Task<Exec.InspectResults.InspectResult> FindAsync(Guid workResultIdentity, Guid? workId = null, Guid? deviceId = null, Guid? inspectItemId = null, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .WhereIf(workId.HasValue, x => x.WorkId == workId.Value)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId.Value)
                .WhereIf(inspectItemId.HasValue, x => x.InspectItemId == inspectItemId.Value)
                .Where(x => x.WorkResultIdentity == workResultIdentity)
                .FirstOrDefaultAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// The identity and the note type are always filtered on, and the note type defaults to
        /// NoteType.Insert when the caller passes none. The optional ids compare a nullable column
        /// with a nullable argument, and they filter only when the argument has a value.
        /// </summary>
        public async Task<IList<InspectResult>> FindListbyIdAsync(
            Guid identity,
            Guid? workId = null, Guid? deviceId = null, Guid? inspectItemId = null,
            NoteType noteType = NoteType.Insert,
            CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .Include(x => x.FileTokens)
                .Where(x => x.WorkResultIdentity == identity && x.NoteType == noteType)
                .WhereIf(workId.HasValue, x => x.WorkId == workId)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId)
                .WhereIf(inspectItemId.HasValue, x => x.InspectItemId == inspectItemId)
                .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// The ids are matched with Contains, so an empty workIds returns no results, and rows with
        /// a null WorkId never match. No cancellation token is taken here.
        /// </summary>
        public async Task<List<Exec.InspectResults.InspectResult>> GetListAllByWorkAsync(IEnumerable<Guid> workIds)
        {
            var queryable = await GetQueryableAsync();
            return await queryable
                .Where(x => x.WorkId.HasValue && workIds.Contains(x.WorkId.Value))
                .Include(x => x.FileTokens)
                .ToListAsync();
        }
    }
}

/*
 * Reads and pages WorkResult rows through ABP's Entity Framework Core repository base. Every query
 * starts from the base class's GetQueryableAsync and adds its own conditions. GetListAsync and
 * GetCountAsync hand the same filter arguments to the shared ApplyFilter, so a count matches the
 * unpaged list. Other methods look a result up by identity or work, or pick finished results,
 * including those with no statistics row. Incoming cancellation tokens are passed through
 * GetCancellationToken.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.Common.Abstractions.SeverityLevels;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.WorkResults
{
    /// <summary>
    /// 作业执行结果 仓储
    /// </summary>
    public partial class EfCoreWorkResultRepository
        : EfCoreRepository<IStandardWorkDbContext, WorkResult, Guid>, IWorkResultRepository
    {
        public EfCoreWorkResultRepository(
            IDbContextProvider<IStandardWorkDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        /// <summary>
        /// Matches on the primary key and returns the first row or null. includeDetails defaults to
        /// true and is handed to IncludesDetails.
        /// </summary>
        public override async Task<WorkResult> FindAsync(Guid id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .Where(x => x.Id == id)
                .IncludesDetails(includeDetails)
                .FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
        }

        /// <summary>
        /// After filtering, sorting is a System.Linq.Dynamic.Core ordering string. A null or
        /// whitespace value becomes "StartTime desc". PageBy then skips and takes rows, so
        /// skipCount 20 and maxResultCount 10 return rows 21 to 30 of the sorted set.
        /// </summary>
        public async Task<List<WorkResult>> GetListAsync(string filter = "",
            DateTime? startTimeMin = null,
            DateTime? startTimeMax = null,
            DateTime? endTimeMin = null,
            DateTime? endTimeMax = null,
            Guid? workId = null,
            Guid? organizationUnitId = null,
            IList<Guid> execUsers = null,
            bool? timeConsumingException = null,
            ImportanceLevel? importance = null,
            WorkflowStatus[] workExecStatus = null,
            IList<Guid?> workGroupIds = null,
            Guid? auditor = null, bool? audited = null, Guid? submitor = null,
            string sorting = null,
            int maxResultCount = int.MaxValue,
            int skipCount = 0,
            CancellationToken cancellationToken = default,
            List<Guid> workResultIds = null)
        {
            return await ApplyFilter(await GetQueryableAsync(), filter, startTimeMin, startTimeMax, endTimeMin, endTimeMax,
                    workId,
                    organizationUnitId, execUsers, timeConsumingException, importance, workExecStatus,
                    workGroupIds, auditor,
                    audited, submitor, workResultIds)
                .OrderBy(string.IsNullOrWhiteSpace(sorting) ? $"{nameof(WorkResult.StartTime)} desc" : sorting)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Accepts the same filters as GetListAsync, without sorting or paging, and returns the
        /// total number of matching rows.
        /// </summary>
        public async Task<long> GetCountAsync(string filter = "",
            DateTime? startTimeMin = null,
            DateTime? startTimeMax = null,
            DateTime? endTimeMin = null,
            DateTime? endTimeMax = null,
            Guid? workId = null,
            Guid? organizationUnitId = null,
            IList<Guid> execUsers = null,
            bool? timeConsumingException = null, ImportanceLevel? importance = null,
            WorkflowStatus[] workExecStatus = null,
            IList<Guid?> workGroupIds = null,
            Guid? auditor = null, bool? audited = null, Guid? submitor = null,
            CancellationToken cancellationToken = default,
            List<Guid> workResultIds = null)
        {
            return await ApplyFilter(await GetQueryableAsync(), filter, startTimeMin, startTimeMax, endTimeMin, endTimeMax,
                    workId, organizationUnitId, execUsers, timeConsumingException, importance, workExecStatus,
                    workGroupIds, auditor, audited, submitor, workResultIds)
                .CountAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }


        /// <summary>
        /// When notStatistics is false, returns up to maxResultCount results whose EndTime is set,
        /// in no fixed order. When it is true, returns only finished results that have no
        /// WorkResultStatistics row yet.
        /// </summary>
        public async Task<List<WorkResult>> GetListCompletedAsync(bool notStatistics = false, int maxResultCount = 25, CancellationToken cancellationToken = default)
        {
            if (!notStatistics)
            {
                return await (await GetQueryableAsync()).Where(x => x.EndTime != null)
                    .Take(maxResultCount).ToListAsync(GetCancellationToken(cancellationToken));
            }
            var dbSet = await GetDbSetAsync();
            // The GroupJoin, SelectMany and DefaultIfEmpty chain is EF Core's pattern for a left
            // join. A null statistics side marks a finished result that has not been counted yet.
            var context = await GetDbContextAsync();
            //实现两张表的左连接
            //先获取数据库中的原始WorkResult DbSet, 再从context取出统计结果DBSet，再用Linq的GroupJoin-》SelectMany-》Where-》Select-》ToList
            var result = await dbSet.GroupJoin(context.WorkResultStatistics, wr => wr.Id, wrs => wrs.WorkResultId, (wr,statistics)=>new { wr,statistics})
                .SelectMany(h=>h.statistics.DefaultIfEmpty(),(h,stat)=>new { result=h.wr,statistics=stat})
                .Where(x => x.result.EndTime.HasValue && x.statistics == null).Select(x=>x.result).Take(maxResultCount).ToListAsync(
                    GetCancellationToken(cancellationToken));
            return result;
        }

        /// <summary>
        /// Forwards to the base UpdateAsync without autoSave, so the change is written when the
        /// unit of work saves.
        /// </summary>
        public async Task<WorkResult> UpdateWorkResultAsync(WorkResult workResult)
        {
            return await base.UpdateAsync(workResult);
        }



        /// <summary>
        /// Looks up by WorkResultIdentity rather than Id, with no detail includes and no
        /// cancellation token. Returns null when nothing matches.
        /// </summary>
        public async Task<WorkResult> FindByIdentifier(Guid identifier)
        {
            return await (await GetQueryableAsync()).Where(x => x.WorkResultIdentity == identifier)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// With no ordering, a work that has several results yields whichever row the database
        /// returns first.
        /// </summary>
        public async Task<WorkResult> FindByWorkId(Guid workId)
        {
            return await (await GetQueryableAsync()).Where(x => x.WorkId == workId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Always loads details and matches on WorkResultIdentity instead of the primary key.
        /// </summary>
        public async Task<WorkResult> FindDetailAsync(Guid workResultIdentity,
            CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .IncludesDetails(true)
                .FirstOrDefaultAsync(x => x.WorkResultIdentity == workResultIdentity, GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Both time bounds are exclusive, so a result whose EndTime equals end is dropped. A null
        /// EndTime fails both comparisons. Only Completed or TimedOut results are kept, read
        /// without tracking and ordered by CreationTime ascending.
        /// </summary>
        public async Task<IList<WorkResult>> GetHistoryDataAsync(Guid workId, DateTime start, DateTime end,
            CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .Where(x => x.WorkId == workId)
                .Where(x => x.EndTime < end && x.EndTime > start)
                .Where(x => x.WorkExecStatus == WorkflowStatus.Completed || x.WorkExecStatus == WorkflowStatus.TimedOut )
                .AsNoTracking()
                .OrderBy(x=>x.CreationTime)
                .ToListAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }
    }
}

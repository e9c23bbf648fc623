/*
 * Reads work results for list, count and detail views and writes nothing. GetCountAsync and
 * GetResultsAsync build their query with the same ApplyFilter call from the optional criteria, so
 * a page and its total come from the same filter. GetResultsAsync then joins each result to its
 * work and statistics row, pages the rows and loads each result's ExecUsers.
 * GetWorkResultDetailsAsync gathers one result by its WorkResultIdentity together with its
 * statistics, device results, device statistics and inspect item results, then groups them in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.Common.Abstractions.SeverityLevels;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.Result;
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.WorkDesign.Works;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.WorkResults
{
    /// <summary>
    /// 工作结果 只读 仓储 EF Core 实现
    /// </summary>
    public partial class EfCoreWorkResultReadOnlyRepository : EfCoreRepository<IStandardWorkDbContext, WorkResult, Guid>,
        IWorkResultReadOnlyRepository
    {
        public EfCoreWorkResultReadOnlyRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) :
            base(dbContextProvider)
        {
        }

        /// <summary>
        /// Counts the results that match the criteria; null or default arguments go straight into
        /// ApplyFilter, which decides how each one narrows the query.
        /// </summary>
        public async Task<long> GetCountAsync(string filter = "", DateTime? startTimeMin = null,
            DateTime? startTimeMax = null,
            DateTime? endTimeMin = null, DateTime? endTimeMax = null, Guid? workId = null,
            Guid? organizationUnitId = null, IList<Guid> execUsers = null, bool? timeConsumingException = null,
            ImportanceLevel? importance = null, WorkflowStatus[] workExecStatus = null, Guid? auditor = null,
            bool? audited = null, Guid? submitor = null, CancellationToken cancellationToken = default)
        {
            // The last argument, which GetResultsAsync fills with its sorting, is null here
            // because order does not change a count.
            return await ApplyFilter(await GetQueryableAsync(), filter, startTimeMin, startTimeMax, endTimeMin,
                    endTimeMax, workId, organizationUnitId, execUsers, timeConsumingException, importance,
                    workExecStatus, auditor, audited, submitor, null)
                .CountAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取工作结果集合（分页）
        /// </summary>
        public async Task<List<WorkResultWithStatistic>> GetResultsAsync(string filter = "",
            DateTime? startTimeMin = null,
            DateTime? startTimeMax = null,
            DateTime? endTimeMin = null, DateTime? endTimeMax = null, Guid? workId = null,
            Guid? organizationUnitId = null, IList<Guid> execUsers = null, bool? timeConsumingException = null,
            ImportanceLevel? importance = null, WorkflowStatus[] workExecStatus = null, Guid? auditor = null,
            bool? audited = null, Guid? submitor = null, string sorting = null, int maxResultCount = int.MaxValue,
            int skipCount = 0, CancellationToken cancellationToken = default)
        {
            // The context is fetched so the query below can join against Works and
            // WorkResultStatistics, and so the loop can load navigations on the same tracked
            // entities.
            var dbContext = await GetDbContextAsync();

            // These are inner joins, so a result with no matching Work or WorkResultStatistics row
            // is left out of the page, and a result with two statistics rows appears twice. PageBy
            // skips and then takes, so skipCount 20 and maxResultCount 10 return rows 21 to 30 of
            // the filtered, sorted set.
            var wrs = await (from r in ApplyFilter(await GetQueryableAsync(), filter, startTimeMin,
                    startTimeMax,
                    endTimeMin, endTimeMax, workId, organizationUnitId, execUsers, timeConsumingException, importance,
                    workExecStatus, auditor, audited, submitor, sorting)
                join w in dbContext.Works on r.WorkId equals w.Id
                join s in dbContext.WorkResultStatistics on r.Id equals s.WorkResultId
                select new WorkResultWithStatistic
                {
                    Result = r, Work = w, Statistics = s
                }).PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken)
                .ConfigureAwait(false);
            foreach (var wr in wrs)
            {
                // ExecUsers is loaded explicitly after paging, with one query per result, so a
                // page of 10 results costs 10 extra round trips.
                await dbContext.Entry(wr.Result).Collection(x => x.ExecUsers).LoadAsync();
            }

            return wrs;
        }

        public async Task<WorkResultWithDetails> GetWorkResultDetailsAsync(Guid workResultIdentity)
        {
            var dbContext = await GetDbContextAsync();

            // Created up front so the caller always gets an object back, even when no result
            // matches.
            var output = new WorkResultWithDetails();


            // Looks up by WorkResultIdentity, not by the primary key Id; when nothing matches,
            // Result and Statistics stay null.
            var workResult = await (await GetQueryableAsync()).FirstOrDefaultAsync(x => x.WorkResultIdentity == workResultIdentity);
            output.Result = workResult;

            var workResultStatistics = workResult == null ? null : await dbContext.WorkResultStatistics
                .FirstOrDefaultAsync(x => x.WorkResultId == workResult.Id);
            output.Statistics = workResultStatistics;

            // Device and item results are queried by the identity itself, so they are filled even
            // when no WorkResult row matched.
            var deviceInspectResults = await dbContext.DeviceInspectResults
                .Where(x => x.WorkResultIdentity == workResultIdentity)
                .ToListAsync();

            var inspectItemResults = await dbContext.InspectItemResults
                .Where(x => x.WorkResultIdentity == workResultIdentity)
                .ToListAsync();

            // The Contains over the in-memory Id list becomes an IN filter; when there are no
            // device results it matches nothing.
            var deviceStatistics = await dbContext.DeviceResultStatistics.Where(x =>
                    deviceInspectResults.Select(d => d.Id).Contains(x.DeviceResultId))
                .ToListAsync();

            // Statistics are matched on the device result's Id; item results carry no device
            // result key and are matched on DeviceId, so two device results sharing a DeviceId get
            // the same items.
            output.DeviceResults = deviceInspectResults.Select(x =>
            {
                return new DeviceResultWithDetails()
                {
                    Result = x, Statistics = deviceStatistics.FirstOrDefault(d => d.DeviceResultId == x.Id),
                    InspectItemResults = inspectItemResults.Where(a => a.DeviceId == x.DeviceId).ToList()
                };
            }).ToList();

            return output;
        }
    }
}

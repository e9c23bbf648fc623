/*
 * Builds the work result query that both work result repositories filter with. The static
 * ApplyFilter chains one condition per given argument and, only when a time-consuming flag is
 * given, left-joins each result to its result statistics and its work's statistics so the
 * specification can test the joined row, then projects back to the result. The instance overload
 * adds work group and result id conditions on top.
 */
using Jalrinix.Common.Abstractions.SeverityLevels;
using Jalrinix.StandardWork.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Jalrinix.StandardWork.Exec.WorkResults
{
    public partial class EfCoreWorkResultRepository
    {
        /// <summary>
        /// The conditions of GetListAsync and GetCountAsync; an argument left null or empty adds none.
        /// </summary>
        protected virtual IQueryable<WorkResult> ApplyFilter(IQueryable<WorkResult> query, string filter,
            DateTime? startTimeMin, DateTime? startTimeMax, DateTime? endTimeMin, DateTime? endTimeMax,
            Guid? workId, Guid? organizationUnitId, IList<Guid> execUsers, bool? timeConsumingException,
            ImportanceLevel? importance, WorkflowStatus[] workExecStatus, IList<Guid?> workGroupIds,
            Guid? auditor, bool? audited, Guid? submitor, List<Guid> workResultIds)
        {
            // A null inside workGroupIds matches results whose work has no group: [null, g1] keeps
            // ungrouped works and those in g1.
            return ApplyFilter(DbContext, query, filter, startTimeMin, startTimeMax, endTimeMin, endTimeMax, workId,
                    organizationUnitId, execUsers, timeConsumingException, importance, workExecStatus, auditor, audited,
                    submitor)
                .WhereIf(!workGroupIds.IsNullOrEmpty(), x => workGroupIds.Contains(x.Work.WorkGroupId))
                .WhereIf(!workResultIds.IsNullOrEmpty(), x => workResultIds.Contains(x.Id));
        }

        /// <summary>
        /// The conditions that this repository shares with the read-only one. Time bounds are
        /// inclusive. A result is audited when a WorkAudit exists for it, by the auditor where one
        /// is given.
        /// </summary>
        internal static IQueryable<WorkResult> ApplyFilter(IStandardWorkDbContext dbContext, IQueryable<WorkResult> query,
            string filter, DateTime? startTimeMin, DateTime? startTimeMax, DateTime? endTimeMin, DateTime? endTimeMax,
            Guid? workId, Guid? organizationUnitId, IList<Guid> execUsers, bool? timeConsumingException,
            ImportanceLevel? importance, WorkflowStatus[] workExecStatus, Guid? auditor, bool? audited, Guid? submitor)
        {
            // The WhereIf steps combine with AND. A result without a statistics row never passes
            // the importance test. auditor tests the work's assigned auditors, while audited tests
            // for WorkAudit rows on the result, counting only those by auditor when one is given:
            // auditor u with audited false keeps results of works listing u as auditor that u has
            // not yet audited.
            query = query
                .WhereIf(!filter.IsNullOrEmpty(), x => x.Work.Title.Contains(filter))
                .WhereIf(startTimeMin.HasValue, x => x.StartTime >= startTimeMin.Value)
                .WhereIf(startTimeMax.HasValue, x => x.StartTime <= startTimeMax.Value)
                .WhereIf(endTimeMin.HasValue, x => x.EndTime >= endTimeMin.Value)
                .WhereIf(endTimeMax.HasValue, x => x.EndTime <= endTimeMax.Value)
                .WhereIf(workId.HasValue, x => x.WorkId == workId.Value)
                .WhereIf(organizationUnitId.HasValue, x => x.Work.OrganizationUnitId == organizationUnitId.Value)
                .WhereIf(!execUsers.IsNullOrEmpty(), x => x.ExecUsers.Any(u => execUsers.Contains(u.UserId)))
                .WhereIf(importance.HasValue, x => dbContext.WorkResultStatistics
                    .Any(s => s.WorkResultId == x.Id && s.HighestPonderance == importance.Value))
                .SelectStatus(workExecStatus)
                .WhereIf(auditor.HasValue, x => x.Work.Auditors.Any(a => a.UserId == auditor.Value))
                .WhereIf(audited.HasValue, x => dbContext.WorkAudits
                    .Any(a => a.WorkResultId == x.Id && (!auditor.HasValue || a.UserId == auditor.Value)) == audited.Value)
                .WhereIf(submitor.HasValue, x => x.CreatorId == submitor.Value);

            if (!timeConsumingException.HasValue)
            {
                return query;
            }

            // The specification is written over the joined row model, not WorkResult, so it can
            // only apply after the join.
            var flagged = new TimeComsumingExceptionSpecification().ToExpression();
            // False negates the body and reuses the original parameter, which the body still
            // refers to; a new parameter would leave it unbound.
            var kept = timeConsumingException.Value
                ? flagged
                : Expression.Lambda<Func<WorkResultQueryModel, bool>>(Expression.Not(flagged.Body), flagged.Parameters);
            // Left joins keep a result missing either statistics row, handing the specification a
            // null there instead of dropping the result.
            return (from r in query
                    join rs in dbContext.WorkResultStatistics on r.Id equals rs.WorkResultId into resultStatistics
                    from rs in resultStatistics.DefaultIfEmpty()
                    join ws in dbContext.WorkStatistics on r.WorkId equals ws.WorkId into workStatistics
                    from ws in workStatistics.DefaultIfEmpty()
                    select new WorkResultQueryModel { Result = r, ResultStatistics = rs, WorkStatistics = ws })
                .Where(kept)
                .Select(x => x.Result);
        }
    }
}

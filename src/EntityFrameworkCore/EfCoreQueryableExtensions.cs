/*
 * Provides optional eager-loading and status-filter extensions for work, task and work-result
 * queries. Each method either returns the query unchanged or adds Include or Where clauses to it,
 * so they can be chained before the query is run. Because only the query shape changes, nothing
 * hits the database until the caller enumerates it.
 */
using Jalrinix.StandardWork.Exec.Statistics;
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Jalrinix.StandardWork.WorkDesign.Tasks;
using Jalrinix.StandardWork.WorkDesign.Works;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace Jalrinix.StandardWork.EntityFrameworkCore
{
    public static class EfCoreQueryableExtensions
    {
        /// <summary>
        /// Loads the four Work collections together when includeDetails is true, which is the
        /// default.
        /// </summary>
        public static IQueryable<Work> IncludeDetails(this IQueryable<Work> query, bool includeDetails = true)
        {
            if (!includeDetails)
            {
                return query;
            }

            return query
                .Include(x => x.Details)
                .Include(x => x.Users)
                .Include(x => x.AuditedLogs)
                .Include(x => x.Auditors);
        }

        /// <summary>
        /// Loads each task's conditions and, through ThenInclude, each condition's actions, so both
        /// levels come back in one query.
        /// </summary>
        public static IQueryable<WorkTask> IncludeConditions(this IQueryable<WorkTask> query, bool includeConditions = true)
        {
            if (!includeConditions)
            {
                return query;
            }

            return query
                .Include(x => x.Conditions)
                .ThenInclude(x => x.Actions);
        }

        /// <summary>
        /// 包含Detail
        /// </summary>
        /// <param name="query"></param>
        /// <param name="includeDetails"></param>
        /// <returns></returns>
        public static IQueryable<WorkResult> IncludesDetails(this IQueryable<WorkResult> query, bool includeDetails = false)
        {
            // Unlike the other include helpers, this one defaults to false, so callers must pass
            // true to load the work, its details and the executing users.
            if (includeDetails)
            {
                return query.Include(x => x.Work).ThenInclude(m => m.Details)
                     .Include(x => x.ExecUsers);
            }
            else
            {
                return query;
            }
        }

        public static IQueryable<WorkResult> SelectStatus(this IQueryable<WorkResult> query, WorkflowStatus[] workflowStatus = null)
        {
            // A null array, which is the default, or an empty one means no status filter rather
            // than an empty result.
            if (workflowStatus.IsNullOrEmpty())
            {
                return query;
            }

            // EF Core translates Contains on a local array into an IN over WorkExecStatus, so for
            // example { A, B } keeps rows in either status.
            return query.Where(x => workflowStatus.Contains(x.WorkExecStatus));
        }
    }
}

/*
 * Shares the writable work result repository's filter through its internal static ApplyFilter, so
 * both apply identical conditions; this side has no work group or result id filter.
 */
using Jalrinix.Common.Abstractions.SeverityLevels;
using Jalrinix.StandardWork.Exec.WorkResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;

namespace Jalrinix.StandardWork.WorkResults
{
    public partial class EfCoreWorkResultReadOnlyRepository
    {
        /// <summary>
        /// The conditions of EfCoreWorkResultRepository, then the Dynamic LINQ sorting; blank sorting
        /// means StartTime desc.
        /// </summary>
        protected virtual IQueryable<WorkResult> ApplyFilter(IQueryable<WorkResult> query, string filter,
            DateTime? startTimeMin, DateTime? startTimeMax, DateTime? endTimeMin, DateTime? endTimeMax,
            Guid? workId, Guid? organizationUnitId, IList<Guid> execUsers, bool? timeConsumingException,
            ImportanceLevel? importance, WorkflowStatus[] workExecStatus, Guid? auditor, bool? audited,
            Guid? submitor, string sorting)
        {
            // This OrderBy is the Dynamic LINQ string overload, so sorting such as "EndTime asc,
            // StartTime desc" is parsed at run time and an unknown property fails then;
            // whitespace-only sorting counts as blank.
            return EfCoreWorkResultRepository.ApplyFilter(DbContext, query, filter, startTimeMin, startTimeMax,
                    endTimeMin, endTimeMax, workId, organizationUnitId, execUsers, timeConsumingException, importance,
                    workExecStatus, auditor, audited, submitor)
                .OrderBy(string.IsNullOrWhiteSpace(sorting) ? $"{nameof(WorkResult.StartTime)} desc" : sorting);
        }
    }
}

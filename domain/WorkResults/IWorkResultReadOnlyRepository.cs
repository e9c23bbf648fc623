/*
 * Read-only work result queries: a count and a list sharing the same filter arguments, and one
 * result loaded with its per-device details.
 */
using Jalrinix.Common.Abstractions.SeverityLevels;
using Jalrinix.StandardWork.Exec.WorkResults;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.WorkResults;

public interface IWorkResultReadOnlyRepository : IReadOnlyBasicRepository<WorkResult, Guid>
{
    /// <summary>
    /// Unlike the writable repository's filter, there is no work group or result id argument here.
    /// </summary>
    Task<long> GetCountAsync(string filter = "", DateTime? startTimeMin = null, DateTime? startTimeMax = null,
        DateTime? endTimeMin = null, DateTime? endTimeMax = null, Guid? workId = null,
        Guid? organizationUnitId = null, IList<Guid> execUsers = null, bool? timeConsumingException = null,
        ImportanceLevel? importance = null, WorkflowStatus[] workExecStatus = null, Guid? auditor = null,
        bool? audited = null, Guid? submitor = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// With the default maxResultCount of int.MaxValue and skipCount of 0, every matching result is
    /// requested.
    /// </summary>
    Task<List<WorkResultWithStatistic>> GetResultsAsync(string filter = "", DateTime? startTimeMin = null,
        DateTime? startTimeMax = null, DateTime? endTimeMin = null, DateTime? endTimeMax = null, Guid? workId = null,
        Guid? organizationUnitId = null, IList<Guid> execUsers = null, bool? timeConsumingException = null,
        ImportanceLevel? importance = null, WorkflowStatus[] workExecStatus = null, Guid? auditor = null,
        bool? audited = null, Guid? submitor = null, string sorting = null, int maxResultCount = int.MaxValue,
        int skipCount = 0, CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the result, its statistics and one entry per device with that device's item results.
    /// </summary>
    Task<WorkResultWithDetails> GetWorkResultDetailsAsync(Guid workResultIdentity);
}

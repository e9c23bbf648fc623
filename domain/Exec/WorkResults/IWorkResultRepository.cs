/*
 * Repository for work results. It offers a filtered, paged list with a matching count, a batch of
 * completed results, an update call, single lookups by identifier, by work id or by identity with
 * details, and a work's history over a time range.
 */
using Jalrinix.Common.Abstractions.SeverityLevels;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.WorkResults;

public interface IWorkResultRepository : IRepository<WorkResult, Guid>
{
    /// <summary>
    /// Every filter is optional. workExecStatus takes an array, so several statuses can be
    /// requested together. workResultIds comes after the cancellation token, so callers normally
    /// pass it by name.
    /// </summary>
    Task<List<WorkResult>> GetListAsync(string filter = "",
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
        List<Guid> workResultIds = null);

    /// <summary>
    /// Repeats GetListAsync's filters without sorting or paging, so the same arguments can drive
    /// both the count and the page.
    /// </summary>
    Task<long> GetCountAsync(string filter = "",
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
        List<Guid> workResultIds = null);

    /// <summary>
    /// Returns at most 25 results by default, and notStatistics defaults to false.
    /// </summary>
    Task<List<WorkResult>> GetListCompletedAsync(bool notStatistics = false, int maxResultCount = 25, CancellationToken cancellationToken = default);

    Task<WorkResult> UpdateWorkResultAsync(WorkResult workResult);

    Task<WorkResult> FindByIdentifier(Guid identifier);

    Task<WorkResult> FindByWorkId(Guid workId);

    Task<WorkResult> FindDetailAsync(Guid workResultIdentity, CancellationToken cancellationToken = default);

    Task<IList<WorkResult>> GetHistoryDataAsync(Guid workId, DateTime start, DateTime end, CancellationToken cancellationToken = default);
}

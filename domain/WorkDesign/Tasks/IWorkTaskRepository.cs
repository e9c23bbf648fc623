/*
 * Repository for work tasks, found by group, device and item, counted per group or per work and
 * device, listed paged or whole, or read within a sort number range.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.WorkDesign.Tasks;

public interface IWorkTaskRepository : IRepository<WorkTask, Guid>
{
    Task<WorkTask> GetAsync(Guid taskGroupId, Guid deviceId, Guid inspectItemId, CancellationToken cancellationToken = default);

    Task<int> GetCountAsync(Guid? taskGroupId = null, Guid? deviceId = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// version defaults to null here, whereas IWorkTaskGroupRepository defaults workVersion to
    /// "1.0".
    /// </summary>
    Task<int> GetCountByWorkAsync(Guid workId, Guid deviceId, string version = null, CancellationToken cancellationToken = default);

    Task<int> GetCurrentSortAsync(Guid? taskGroupId = null, Guid? deviceId = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// includeConditions defaults to false; GetListAllAsync takes the same filters without paging.
    /// </summary>
    Task<IList<WorkTask>> GetListAsync(Guid? taskGroupId = null, Guid? deviceId = null, bool includeConditions = false,
        int maxResultCount = int.MaxValue, int skipCount = 0, CancellationToken cancellationToken = default);

    Task<IList<WorkTask>> GetListBySortNumAsync(Guid taskGroupId, int beginSortNum, int endSortNum, CancellationToken cancellationToken = default);

    Task<IList<WorkTask>> GetListAllAsync(Guid? taskGroupId = null, Guid? deviceId = null, bool includeConditions = false,
        CancellationToken cancellationToken = default);

    Task<WorkTask> FindByGroupAsync(Guid taskGroupId, Guid inspectItemId, CancellationToken cancellationToken = default);
}

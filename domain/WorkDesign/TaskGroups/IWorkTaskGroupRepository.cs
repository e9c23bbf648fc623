/*
 * Repository for a work's task groups, scoped by work and version. Groups can be found by device,
 * counted, listed whole or paged, or read within a sort number range.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.WorkDesign.TaskGroups;

public interface IWorkTaskGroupRepository : IRepository<WorkTaskGroup, Guid>
{
    /// <summary>
    /// This parameter is named WorkId with a capital letter, so named-argument calls must write it
    /// that way.
    /// </summary>
    Task<WorkTaskGroup> FindAsync(Guid WorkId, string version, Guid deviceId, CancellationToken cancellationToken = default);

    Task<WorkTaskGroup> FindByDeviceAsync(Guid deviceId);

    /// <summary>
    /// workVersion defaults to the string "1.0", so omitting it passes "1.0" rather than null.
    /// </summary>
    Task<int> GetCountAsync(Guid? workId = null, string workVersion = "1.0", CancellationToken cancellationToken = default);

    Task<int> GetCurrentSortAsync(Guid? workId = null, string workVersion = "1.0", CancellationToken cancellationToken = default);

    Task<List<WorkTaskGroup>> GetListAllAsync(Guid? workId = null, string workVersion = "1.0", CancellationToken cancellationToken = default);

    Task<IList<WorkTaskGroup>> GetListAsync(Guid? workId = null, string workVersion = "1.0",
        int maxResultCount = int.MaxValue, int skipCount = 0, CancellationToken cancellationToken = default);

    /// <summary>
    /// Both the work id and the version are required here.
    /// </summary>
    Task<List<WorkTaskGroup>> GetListBySortNumAsync(Guid WorkId, string workVersion, int beginSortNum, int endSortNum,
        CancellationToken cancellationToken = default);
}

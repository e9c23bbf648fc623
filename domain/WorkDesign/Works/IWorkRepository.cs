/*
 * Repository for works. A work can be found by title within an organization unit, or with its
 * details. Works can be counted and listed under creator, organization, user, state and type
 * filters, and queried for task group and task counts, user ids, lookup by ids and descriptions.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.WorkDesign.Works;

public interface IWorkRepository : IRepository<Work, Guid>
{
    Task<Work> FindByTitleAsync(Guid organizationUnit, string title, CancellationToken cancellationToken = default);

    Task<Work> FindWithDetailsAsync(Guid id, CancellationToken cancellationToken = default);

    Task<int> GetCountAsync(
        Guid? creator = null,
        List<Guid> organizationUnits = null,
        Guid? userId = null,
        WorkState? state = null,
        bool withOpened = false,
        WorkType? workType = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// includeDetails defaults to true here, and withOpened defaults to false in each filtered
    /// query.
    /// </summary>
    Task<IList<Work>> GetListAsync(
        Guid? creator = null,
        List<Guid> organizationUnits = null,
        Guid? userId = null,
        WorkState? state = null,
        bool withOpened = false,
        WorkType? workType = null,
        bool includeDetails = true,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// In both count methods, version defaults to null.
    /// </summary>
    Task<int> GetTaskGroupCountAsync(Guid workId, string version = null);

    Task<int> GetTaskCountAsync(Guid workId, string version = null);

    Task<List<Guid>> GetUserIdsAsync(Guid id);

    Task<List<Work>> GetListByIdsAsync(IList<Guid> ids);

    Task<List<WorkDesc>> GetWorkDescListAsync(Guid? creator = null, List<Guid> organizationUnits = null, Guid? userId = null,
        WorkState? state = null, bool withOpened = false, WorkType? workType = null, CancellationToken cancellationToken = default);
}

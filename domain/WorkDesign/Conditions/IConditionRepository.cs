/*
 * Repository for conditions, found by name, counted, listed and paged, or read within a sort
 * number range for a task.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.WorkDesign.Conditions;

public interface IConditionRepository : IRepository<Condition, Guid>
{
    Task<Condition> FindAsync(string name, Guid? workTaskId = null, Guid? inspectItemId = null,
        CancellationToken cancellationToken = default);

    Task<int> GetCountAsync(Guid? workTaskId = null, Guid? inspectItemId = null, CancellationToken cancellationToken = default);

    Task<int> GetCurrentSortAsync(Guid? workTaskId = null, Guid? inspectItemId = null, CancellationToken cancellationToken = default);

    Task<IList<Condition>> GetListAsync(Guid? workTaskId = null, Guid? inspectItemId = null,
        int maxResultCount = int.MaxValue, int skipCount = 0, CancellationToken cancellationToken = default);

    /// <summary>
    /// The task id is required here, and no inspect item filter is taken.
    /// </summary>
    Task<IList<Condition>> GetListBySortAsync(Guid workTaskId, int beginSortNum, int endSortNum,
        CancellationToken cancellationToken = default);
}

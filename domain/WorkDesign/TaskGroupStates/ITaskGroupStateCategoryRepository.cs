/*
 * Repository for task group state categories, found by name or listed and paged, with skipCount 0
 * and maxResultCount int.MaxValue by default.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.WorkDesign.TaskGroupStates;

public interface ITaskGroupStateCategoryRepository : IRepository<TaskGroupStateCategory, Guid>
{
    Task<TaskGroupStateCategory> FindAsync(string name, CancellationToken cancellationToken = default);

    Task<IList<TaskGroupStateCategory>> GetListAsync(int maxResultCount = int.MaxValue, int skipCount = 0,
        CancellationToken cancellationToken = default);
}

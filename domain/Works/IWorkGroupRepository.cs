/*
 * Work group repository adding a lookup by name and a list taking sorting, page size and skip,
 * whose defaults ask for every group.
 */
using Jalrinix.StandardWork.WorkDesign.Works;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Works;

public interface IWorkGroupRepository : IRepository<WorkGroup, Guid>
{
    Task<WorkGroup> GetByNameAsync(string name);

    Task<List<WorkGroup>> GetWorkGroupListAsync(string sorting = null, int maxResultCount = int.MaxValue, int skipCount = 0);
}

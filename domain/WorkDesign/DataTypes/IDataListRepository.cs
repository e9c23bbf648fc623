/*
 * Repository for data lists, adding a lookup by list name.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.WorkDesign.DataTypes;

public interface IDataListRepository : IRepository<DataList, Guid>
{
    Task<DataList> FindAsync(string name, CancellationToken cancellationToken = default);
}

/*
 * Repository for inspect item details, adding a call that inserts many details at once.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.InspectItem;

public interface IInspectItemDetailRepository : IRepository<InspectItemDetail, Guid>
{
    Task BatchInsertAsync(IList<InspectItemDetail> details);
}

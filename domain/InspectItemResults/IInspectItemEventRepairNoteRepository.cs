/*
 * Repository for repair notes that uses only ABP's standard IRepository operations.
 */
using Jalrinix.StandardWork.Exec.InspectItem;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.InspectItemResults;

public interface IInspectItemEventRepairNoteRepository : IRepository<InspectItemEventRepairNote, Guid>
{
}

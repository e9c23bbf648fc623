using Volo.Abp.Domain.Entities.Auditing;

namespace Jalrinix.StandardWork.Exec.InspectItem;

/// <summary>
/// 巡检项明细, under the device detail whose Id is its AssetId
/// </summary>
public class InspectItemDetail : FullAuditedAggregateRoot<Guid>
{
    public Guid AssetId { get; set; }
}

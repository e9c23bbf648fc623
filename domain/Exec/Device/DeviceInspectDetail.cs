/*
 * An audited, soft-deletable inspection detail for one asset: its name and option, the option
 * group it belongs to, and its inspect item details.
 */
using Jalrinix.StandardWork.Exec.InspectItem;
using Volo.Abp.Domain.Entities.Auditing;

namespace Jalrinix.StandardWork.Exec.Device;

/// <summary>
/// 设备巡检明细
/// </summary>
public class DeviceInspectDetail : FullAuditedAggregateRoot<Guid>
{
    public string AssetName { get; set; }

    public string AssetOption { get; set; }

    public Guid AssetOptionGroupId { get; set; }

    /// <summary>
    /// Starts as an empty list, so details can be added without a null check.
    /// </summary>
    public ICollection<InspectItemDetail> InspectItemDetails { get; set; } = new List<InspectItemDetail>();
}

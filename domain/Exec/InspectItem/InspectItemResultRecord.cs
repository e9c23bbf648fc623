/*
 * A flat record of one inspected value: the item and device, with their names copied as text, the
 * raw result string, its unit, optional limits, importance and the inspection time.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.Exec.InspectItem;

/// <summary>
/// 巡检值
/// </summary>
public class InspectItemResultRecord : AggregateRoot<Guid>
{
    /// <summary>
    /// The ids here are nullable, unlike those on InspectItemResult.
    /// </summary>
    public Guid? InspectItemId { get; set; }

    public string InspectItemName { get; set; }

    public Guid? WorkResultIdentity { get; set; }

    public Guid? DeviceId { get; set; }

    public string DeviceName { get; set; }

    public string Result { get; set; }

    public string UnitName { get; set; }

    public decimal? MinLimit { get; set; }

    public decimal? MaxLimit { get; set; }

    public string ImportanceLevel { get; set; }

    public bool Rewrite { get; set; }

    public DateTime InspectTime { get; set; }
}

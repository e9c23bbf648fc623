/*
 * A warning on one device's inspect item within a work result. It copies the work, device and item
 * names as text and holds content, an int status and an optional event id.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.InspectResults;

/// <summary>
/// 告警记录
/// </summary>
public class WarningRecord : AggregateRoot<Guid>
{
    public Guid WorkId { get; set; }

    public string WorkName { get; set; }

    public Guid WorkResultIdentity { get; set; }

    public Guid DeviceId { get; set; }

    public string DeviceName { get; set; }

    public Guid InspectItemId { get; set; }

    public string InspectItemName { get; set; }

    public string Content { get; set; }

    public int Status { get; set; }

    public Guid? EventId { get; set; }
}

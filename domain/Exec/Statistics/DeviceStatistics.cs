/*
 * A tenant-scoped, audited record that holds one device id and its average time consumed as a
 * double.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.Statistics;

/// <summary>
/// 设备统计
/// </summary>
public class DeviceStatistics : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid DeviceId { get; set; }

    public double AverageTimeConsuming { get; set; }
}

/*
 * Per-device statistics for one device inspection result: how many inspect items were checked, how
 * many were exceptional, and a duration.
 */
using Jalrinix.StandardWork.Exec.Result;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.Device;

/// <summary>
/// 设备巡检结果统计
/// </summary>
public class DeviceResultStatistics : Entity<Guid>, IMultiTenant
{
    /// <summary>
    /// ABP's multi-tenancy filter uses this value to limit queries to the current tenant.
    /// </summary>
    public Guid? TenantId { get; set; }

    public DeviceInspectResult Result { get; set; }

    public Guid DeviceResultId { get; set; }

    public Guid DeviceId { get; set; }

    public int InspectItemCount { get; set; }

    public int ExceptionInspectItemCount { get; set; }

    public double Duration { get; set; }
}

/*
 * One device's inspection outcome under a work result identity: a token, an integer status with a
 * display name, an optional Normal or Abnormal verdict, and a GPS string.
 */
using Jalrinix.StandardWork.Exec.DeviceResults;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.Result;

/// <summary>
/// 设备巡检结果
/// </summary>
public class DeviceInspectResult : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid WorkId { get; set; }

    public Guid DeviceId { get; set; }

    public Guid WorkResultIdentity { get; set; }

    public string Token { get; set; }

    /// <summary>
    /// A plain int; the repository's status filters default to 1.
    /// </summary>
    public int Status { get; set; }

    public string StatusName { get; set; }

    public ResultStatus? ResultStatus { get; set; }

    public string Gps { get; set; }
}

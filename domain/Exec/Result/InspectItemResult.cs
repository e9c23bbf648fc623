/*
 * One inspect item's result within a work execution, tenant-scoped and audited. It holds the raw
 * result text, unit, optional limits, GPS, importance, a rewrite flag and the inspection time.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.Result;

/// <summary>
/// 巡检项执行结果
/// </summary>
public class InspectItemResult : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid WorkId { get; set; }

    public Guid DeviceId { get; set; }

    /// <summary>
    /// Every id on this type is non-nullable, unlike those on InspectItemResultRecord.
    /// </summary>
    public Guid InspectItemId { get; set; }

    public Guid WorkResultIdentity { get; set; }

    public string Token { get; set; }

    /// <summary>
    /// Result is a string, so comparing it with MinLimit or MaxLimit requires parsing it first.
    /// </summary>
    public string Result { get; set; }

    public string UnitName { get; set; }

    public decimal? MinLimit { get; set; }

    public decimal? MaxLimit { get; set; }

    public string Gps { get; set; }

    public string ImportanceLevel { get; set; }

    public bool Rewrite { get; set; }

    public DateTime InspectTime { get; set; }
}

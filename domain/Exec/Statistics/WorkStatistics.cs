/*
 * Tenant-scoped, audited statistics for one work: a navigation to the Work and its id, a decimal
 * delayed rate and a double average time consumed.
 */
using Jalrinix.StandardWork.WorkDesign.Works;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.Statistics;

/// <summary>
/// 工作统计
/// </summary>
public class WorkStatistics : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Work Work { get; set; }

    public Guid WorkId { get; set; }

    public decimal DelayedRate { get; set; }

    public double AverageTimeConsuming { get; set; }
}

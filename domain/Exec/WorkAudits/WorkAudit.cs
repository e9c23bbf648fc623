/*
 * An auditor's star ratings of one work result, with a flag that marks the comprehensive audit. It
 * derives from FullAuditedEntity rather than an aggregate root, so it has no concurrency stamp or
 * extra properties.
 */
using Jalrinix.StandardWork.Exec.WorkResults;
using Volo.Abp.Domain.Entities.Auditing;

namespace Jalrinix.StandardWork.Exec.WorkAudits;

/// <summary>
/// 巡检作业稽查
/// </summary>
public class WorkAudit : FullAuditedEntity<Guid>
{
    public WorkResult WorkResult { get; set; }

    public Guid WorkResultId { get; set; }

    public Guid UserId { get; set; }

    public bool Comprehensive { get; set; }

    /// <summary>
    /// The star ratings are decimals, so fractional values fit.
    /// </summary>
    public decimal OnTimeStars { get; set; }

    public decimal TimeStars { get; set; }

    public decimal QualityStars { get; set; }

    public decimal InfoStars { get; set; }

    public decimal ComplexStars { get; set; }
}

/*
 * A tenant-scoped summary of one work result: delayed, normal and comprehensive scores, device
 * counts, a numeric and a text duration, and the highest importance reached.
 */
using Jalrinix.Common.Abstractions.SeverityLevels;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.WorkResults;

/// <summary>
/// 执行结果统计
/// </summary>
public class WorkResultStatistics : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public WorkResult Result { get; set; }

    public Guid WorkResultId { get; set; }

    public decimal DelayedRate { get; set; }

    public decimal ComprehensiveScore { get; set; }

    public decimal NormalRate { get; set; }

    public int UnusedDeviceCount { get; set; }

    public int ExceptionalDeviceCount { get; set; }

    /// <summary>
    /// The three device counts are independent ints, and nothing here keeps them consistent with
    /// one another.
    /// </summary>
    public int DeviceCount { get; set; }

    public double Duration { get; set; }

    public string DurationStr { get; set; }

    public int HighestPonderanceValue { get; set; }

    public ImportanceLevel HighestPonderance { get; set; }
}

using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.Works;

/// <summary>
/// 工作
/// </summary>
public class Work : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public WorkState State { get; set; }

    public Guid OrganizationUnitId { get; set; }

    public bool IsOpen { get; set; }

    public WorkType WorkType { get; set; }

    public Guid? WorkGroupId { get; set; }

    public ICollection<WorkDetail> Details { get; set; } = new List<WorkDetail>();

    public ICollection<WorkUser> Users { get; set; } = new List<WorkUser>();

    public ICollection<WorkAuditor> Auditors { get; set; } = new List<WorkAuditor>();

    public ICollection<WorkAuditedLog> AuditedLogs { get; set; } = new List<WorkAuditedLog>();

    /// <summary>
    /// The detail of the highest VersionNumber, or null when the details are not loaded or empty.
    /// </summary>
    public WorkDetail CurrentVersion => Details.OrderByDescending(x => x.VersionNumber).FirstOrDefault();
}

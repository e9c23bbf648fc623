/*
 * One version of a work, soft-deletable and tenant-scoped, tied to the work by WorkId;
 * Work.CurrentVersion picks the highest VersionNumber, so that integer, not the Version string,
 * orders versions.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.Works;

/// <summary>
/// 工作的一个版本
/// </summary>
public class WorkDetail : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid WorkId { get; set; }

    public string Sign { get; set; }

    public string Version { get; set; }

    public int VersionNumber { get; set; }

    public string Pod { get; set; }

    public bool Visible { get; set; }

    public bool NeedLock { get; set; }

    public bool AllowPartialTransmission { get; set; }

    public string LastVersion { get; set; }

    public string Request { get; set; }
}

/*
 * Tenant-scoped entity with a Guid key tying a work, by WorkId, to a Version string, with a
 * required creator id and a creation time.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.Works;

public class WorkAuditedLog : Entity<Guid>, IMultiTenant, IHasCreationTime, IMustHaveCreator
{
    public Guid? TenantId { get; set; }

    public DateTime CreationTime { get; set; }

    public Guid CreatorId { get; set; }

    public Guid WorkId { get; set; }

    public string Version { get; set; }
}

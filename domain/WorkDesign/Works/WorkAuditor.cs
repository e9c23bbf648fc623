/*
 * Tenant-scoped row pairing a UserId with a WorkId; it has no Id property of its own.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.Works;

public class WorkAuditor : Entity, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserId { get; set; }

    public Guid WorkId { get; set; }
}

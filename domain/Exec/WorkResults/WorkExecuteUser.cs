/*
 * A tenant-scoped link between a work result id and one executing user id.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.WorkResults;

public class WorkExecuteUser : Entity, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid WorkResultId { get; set; }

    public Guid UserId { get; set; }
}

/*
 * One action of a condition: the condition id plus an action name and its content, both held as
 * strings.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.Conditions;

public class ConditionAction : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid ConditionId { get; set; }

    public string Action { get; set; }

    public string ActionContent { get; set; }
}

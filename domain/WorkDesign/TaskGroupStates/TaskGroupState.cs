/*
 * One state within a task group state category, with a name, a value and a flag that marks the
 * default state.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.TaskGroupStates;

public class TaskGroupState : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid CategoryId { get; set; }

    public string Name { get; set; }

    public string Value { get; set; }

    public bool IsDefault { get; set; }
}

/*
 * A named, tenant-scoped, audited category that holds a set of task group states.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.TaskGroupStates;

/// <summary>
/// 工作任务组的状态分类
/// </summary>
public class TaskGroupStateCategory : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public string Name { get; set; }

    public ICollection<TaskGroupState> Items { get; set; } = new List<TaskGroupState>();
}

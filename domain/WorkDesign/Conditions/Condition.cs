/*
 * A tenant-scoped condition under one task: a named expression with an importance level, a device,
 * an optional inspect item, a sort position and its actions.
 */
using Jalrinix.Common.Abstractions.SeverityLevels;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.Conditions;

/// <summary>
/// 条件定义
/// </summary>
public class Condition : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid TaskId { get; set; }

    public string ConditionName { get; set; }

    public string Expression { get; set; }

    public ImportanceLevel ImportanceLevel { get; set; }

    public Guid? InspectItemId { get; set; }

    public Guid DeviceId { get; set; }

    /// <summary>
    /// Orders conditions within a task, and IConditionRepository reads ranges of these numbers.
    /// </summary>
    public int SortNum { get; set; }

    public ICollection<ConditionAction> Actions { get; set; } = new List<ConditionAction>();
}

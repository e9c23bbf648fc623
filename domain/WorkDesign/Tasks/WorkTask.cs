/*
 * One tenant-scoped inspection task in a task group for a device and inspect item. It holds a data
 * type name, an optional data list, an optional numeric range with a unit, a label, a description,
 * a sort number, and flags for required execution and null-value warnings.
 */
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.Tasks;

/// <summary>
/// 工作任务
/// </summary>
public class WorkTask : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public WorkTaskGroup TaskGroup { get; set; }

    public Guid TaskGroupId { get; set; }

    public ICollection<Condition> Conditions { get; set; } = new List<Condition>();

    public Guid DeviceId { get; set; }

    public Guid? DataListId { get; set; }

    public bool ValueNullWarning { get; set; }

    public bool HaveToExecute { get; set; }

    public int SortNum { get; set; }

    /// <summary>
    /// Maximum and Minimum are nullable, so either bound may be absent.
    /// </summary>
    public decimal? Maximum { get; set; }

    public decimal? Minimum { get; set; }

    public string MeasureUnit { get; set; }

    public string Label { get; set; }

    public string Description { get; set; }

    public string DataType { get; set; }

    public Guid InspectItemId { get; set; }
}

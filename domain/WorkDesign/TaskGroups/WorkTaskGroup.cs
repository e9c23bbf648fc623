/*
 * A tenant-scoped task group for one device within a work and version, with the device name copied
 * as text, a sort number and a group name.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.TaskGroups;

/// <summary>
/// 设备工作任务组
/// </summary>
public class WorkTaskGroup : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid DeviceId { get; set; }

    public string DeviceName { get; set; }

    public Guid WorkId { get; set; }

    public string WorkVersion { get; set; }

    public int SortNum { get; set; }

    public string TaskGroupName { get; set; }
}

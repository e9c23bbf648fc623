/*
 * One tenant-scoped execution of a work: its executing users, start time, optional end time,
 * workflow status, and a work result identity kept separate from its Id.
 */
using Jalrinix.StandardWork.WorkDesign.Works;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.WorkResults;

/// <summary>
/// 作业执行结果
/// </summary>
public class WorkResult : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Work Work { get; set; }

    public Guid WorkId { get; set; }

    public ICollection<WorkExecuteUser> ExecUsers { get; set; } = new List<WorkExecuteUser>();

    public DateTime StartTime { get; set; }

    public DateTime? EndTime { get; set; }

    public Guid WorkResultIdentity { get; set; }

    public WorkflowStatus WorkExecStatus { get; set; }
}

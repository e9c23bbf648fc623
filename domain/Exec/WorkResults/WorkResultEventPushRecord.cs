/*
 * Records a push of a work result to a user; only creation audit fields are kept.
 */
using Volo.Abp.Domain.Entities.Auditing;

namespace Jalrinix.StandardWork.Exec.WorkResults;

/// <summary>
/// 巡检结果推送
/// </summary>
public class WorkResultEventPushRecord : CreationAuditedEntity<Guid>
{
    public Guid WorkResultId { get; set; }

    public Guid UserId { get; set; }
}

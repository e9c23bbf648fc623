/*
 * A repair notice that ties a user to one inspect item and its result under a work result
 * identity.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.Exec.InspectItem;

/// <summary>
/// 检修通知
/// </summary>
public class InspectItemEventRepairNote : AggregateRoot<Guid>
{
    public Guid WorkResultIdentity { get; set; }

    public Guid UserId { get; set; }

    public Guid InspectItemId { get; set; }

    public Guid InspectItemResultId { get; set; }
}

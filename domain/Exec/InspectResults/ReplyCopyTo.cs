/*
 * Pairs an inspection result id with a user id; neither is nullable.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.Exec.InspectResults;

public class ReplyCopyTo : Entity
{
    public Guid InspectResultId { get; set; }

    public Guid UserId { get; set; }
}

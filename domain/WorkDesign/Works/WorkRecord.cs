/*
 * Aggregate root tying a Work, by navigation and by WorkId, to a Token and a begin and end time.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.WorkDesign.Works;

public class WorkRecord : AggregateRoot<Guid>
{
    public Work Work { get; set; }

    public Guid WorkId { get; set; }

    public string Token { get; set; }

    public DateTime BeginTime { get; set; }

    public DateTime EndTime { get; set; }
}

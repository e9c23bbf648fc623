/*
 * Aggregate root with a Guid key holding only a name and a description.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.WorkDesign.Works;

public class WorkGroup : AggregateRoot<Guid>
{
    public string Name { get; set; }

    public string Description { get; set; }
}

/*
 * Associates an order code string with a warning record id.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.InspectResults;

public class WarningRecordOrder : Entity
{
    public string OrderCode { get; set; }

    public Guid RecordId { get; set; }
}

/*
 * Repository for warning records that uses only ABP's standard operations.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.InspectResults;

public interface IWarningRecordRepository : IRepository<WarningRecord, Guid>
{
}

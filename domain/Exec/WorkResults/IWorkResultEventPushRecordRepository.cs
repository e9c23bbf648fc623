/*
 * Repository for push records, adding a lookup of one record by work result id.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.WorkResults;

public interface IWorkResultEventPushRecordRepository : IRepository<WorkResultEventPushRecord, Guid>
{
    Task<WorkResultEventPushRecord> FindByResultIdAsync(Guid workResultId);
}

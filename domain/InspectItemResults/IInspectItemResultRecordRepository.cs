/*
 * Repository for inspected value records, found by item and work result identity, by name and
 * inspection time, or listed for several names.
 */
using Jalrinix.StandardWork.Exec.InspectItem;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.InspectItemResults;

public interface IInspectItemResultRecordRepository : IRepository<InspectItemResultRecord, Guid>
{
    Task<InspectItemResultRecord> FindAsync(Guid inspectItemId, Guid workResultIdentity, CancellationToken cancellationToken = default);

    Task<InspectItemResultRecord> FindAsync(string name, DateTime inspectTime);

    /// <summary>
    /// max comes before min, so a caller passing arguments by position must give the later time
    /// first.
    /// </summary>
    Task<List<InspectItemResultRecord>> GetListByNamesAsync(DateTime max, DateTime min, List<string> names,
        CancellationToken cancellationToken = default);
}

/*
 * Work record repository adding a lookup by token, a count and a paged list of records within a
 * begin and end time, and a fetch of several records by id that accepts any number of ids.
 */
using Jalrinix.StandardWork.WorkDesign.Works;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Works;

public interface IWorkRecordRepository : IRepository<WorkRecord, Guid>
{
    Task<WorkRecord> FindAsync(string token);

    Task<int> GetCountAsync(DateTime begin, DateTime end, CancellationToken cancellationToken = default);

    Task<List<WorkRecord>> GetListAllAsync(params Guid[] ids);

    Task<List<WorkRecord>> GetListAsync(DateTime begin, DateTime end, string sorting = null, int maxResultCount = int.MaxValue,
        int skipCount = 0, bool includeDetails = false, CancellationToken cancellationToken = default);
}

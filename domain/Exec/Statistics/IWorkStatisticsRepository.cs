/*
 * Repository for work statistics, adding a lookup by work id that accepts a cancellation token.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.Statistics;

public interface IWorkStatisticsRepository : IRepository<WorkStatistics, Guid>
{
    Task<WorkStatistics> FindByWorkIdAsync(Guid workId, CancellationToken cancellationToken = default);
}

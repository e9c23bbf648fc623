/*
 * Repository for work result statistics, found for one work result or listed for a params set of
 * work result ids.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.WorkResults;

public interface IWorkResultStatisticsRepository : IRepository<WorkResultStatistics, Guid>
{
    Task<WorkResultStatistics> FindByResultIdAsync(Guid workResultId, CancellationToken cancellationToken = default);

    Task<IList<WorkResultStatistics>> GetListAsync(params Guid[] workResultId);
}

/*
 * Repository for device statistics, found by device id or listed by a params set of ids.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.Statistics;

public interface IDeviceStatisticsRepository : IRepository<DeviceStatistics, Guid>
{
    Task<DeviceStatistics> FindByDeviceId(Guid deviceId);

    Task<IList<DeviceStatistics>> GetListAsync(params Guid[] ids);
}

/*
 * Repository for per-device result statistics, queried by device inspection result, by work result
 * identity, by a set of ids, or by device.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.Device;

public interface IDeviceResultStatisticsRepository : IRepository<DeviceResultStatistics, Guid>
{
    Task<DeviceResultStatistics> FindByResultAsync(Guid deviceInspectResultId, CancellationToken cancellationToken = default);

    Task<List<DeviceResultStatistics>> GetByWorkResultIdentityAsync(Guid workResultIdentity);

    /// <summary>
    /// Because of params, callers can pass ids inline or as an array, and passing none gives an
    /// empty array.
    /// </summary>
    Task<IList<DeviceResultStatistics>> GetListAsync(params Guid[] ids);

    Task<IList<DeviceResultStatistics>> GetListbyDeviceAsync(Guid deviceId, CancellationToken cancellationToken = default);
}

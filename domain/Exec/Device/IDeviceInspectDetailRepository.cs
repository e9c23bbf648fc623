/*
 * Repository for device inspection details, adding a lookup by id that accepts a cancellation
 * token.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.Device;

public interface IDeviceInspectDetailRepository : IRepository<DeviceInspectDetail, Guid>
{
    Task<DeviceInspectDetail> FindById(Guid id, CancellationToken cancellationToken = default);
}

/*
 * Read-only ABP repository for DeviceInspectResult, adding one list query that takes an optional
 * device id.
 */
using Jalrinix.StandardWork.Exec.Result;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.DeviceInspectResults;

public interface IDeviceInspectResultReadOnlyRepository : IReadOnlyBasicRepository<DeviceInspectResult, Guid>
{
    Task<List<DeviceInspectResult>> GetListAsync(Guid? deviceId);
}

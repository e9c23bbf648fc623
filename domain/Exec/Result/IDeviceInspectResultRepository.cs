/*
 * Repository for device inspection results. Results can be found by device and work result
 * identity, filtered and paged, listed per identity, read as a device's history over a range, or
 * fetched as a device's last result.
 */
using Jalrinix.StandardWork.Exec.DeviceResults;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.Result;

public interface IDeviceInspectResultRepository : IRepository<DeviceInspectResult, Guid>
{
    Task<DeviceInspectResult> FindAsync(Guid deviceId, Guid workResultIdentity, CancellationToken cancellationToken = default);

    /// <summary>
    /// status is a non-nullable int with a default of 1, so a caller who omits it still passes 1.
    /// Only the ids, resultStatus and the time bounds can be left null.
    /// </summary>
    Task<int> GetCountAsync(string filter = "", Guid? workResultIdentity = null, Guid? workId = null, Guid? deviceId = null,
        Guid? userId = null, int status = 1, ResultStatus? resultStatus = null, DateTime? beginTime = null,
        DateTime? endTime = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Uses the same filters as GetCountAsync and adds sorting, which defaults to the property name
    /// "CreationTime", plus paging with skipCount 0 and maxResultCount int.MaxValue.
    /// </summary>
    Task<List<DeviceInspectResult>> GetListAsync(string filter = "", Guid? workResultIdentity = null, Guid? workId = null,
        Guid? deviceId = null, Guid? userId = null, int status = 1, ResultStatus? resultStatus = null,
        DateTime? beginTime = null, DateTime? endTime = null, string sorting = nameof(DeviceInspectResult.CreationTime),
        int maxResultCount = int.MaxValue, int skipCount = default, CancellationToken cancellationToken = default);

    Task<List<DeviceInspectResult>> GetListByResultAsync(Guid workResultIdentity, CancellationToken cancellationToken = default);

    /// <summary>
    /// start and end may each be null, while the device id is required.
    /// </summary>
    Task<IList<DeviceInspectResult>> DeviceHistoryDataAsync(Guid deviceId, DateTime? start = null, DateTime? end = null,
        CancellationToken cancellationToken = default);

    Task<DeviceInspectResult> FindLastAsync(Guid deviceId);
}

/*
 * Repository for per-item inspection results. Results can be found by item and work result
 * identity, counted, filtered and paged, or listed per identity, device, work history or identity.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.Result;

public interface IInspectItemResultRepository : IRepository<InspectItemResult, Guid>
{
    Task<InspectItemResult> FindAsync(Guid inspectItemId, Guid workResultIdentity, CancellationToken cancellationToken = default);

    /// <summary>
    /// There are two GetCountAsync overloads. This one takes a required identity and returns int;
    /// the other takes optional filters and returns long. A call with a single Guid argument binds
    /// to this one, because Guid matches exactly while Guid? would need a conversion.
    /// </summary>
    Task<int> GetCountAsync(Guid workResultIdentity, CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(Guid? workId = null, Guid? deviceId = null, Guid? workResultIdentity = null, string filter = "",
        CancellationToken cancellationToken = default);

    /// <summary>
    /// sorting defaults to the text "InspectTime asc", and filter defaults to an empty string, not
    /// null.
    /// </summary>
    Task<IList<InspectItemResult>> GetListAsync(Guid? workId = null, Guid? deviceId = null, Guid? workResultIdentity = null,
        Guid? inspectItemId = null, string sorting = "InspectTime asc", string filter = "", int maxResultCount = int.MaxValue,
        int skipCount = 0, CancellationToken cancellationToken = default);

    Task<IList<InspectItemResult>> GetListByResultAsync(Guid workResultIdentity, CancellationToken cancellationToken = default);

    Task<IList<InspectItemResult>> GetListbyDeviceIdAsync(Guid deviceId, Guid identity, CancellationToken cancellationToken = default);

    /// <summary>
    /// Both ends of the range are required here, unlike in GetListbyDeviceAsync.
    /// </summary>
    Task<IList<InspectItemResult>> GetHistoryDataAsync(Guid workId, DateTime start, DateTime end, CancellationToken cancellationToken = default);

    Task<IList<InspectItemResult>> GetListbyDeviceAsync(Guid deviceId, DateTime? start = null, DateTime? end = null,
        CancellationToken cancellationToken = default);

    Task<IList<InspectItemResult>> GetListbyIdentityAsync(Guid identity, Guid? workId = null, Guid? deviceId = null,
        CancellationToken cancellationToken = default);
}

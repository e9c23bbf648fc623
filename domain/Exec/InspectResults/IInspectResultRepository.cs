/*
 * Repository for inspection notes. Notes can be filtered by work, device, inspect item, work
 * result identity and note type, counted, listed per identity, found singly, or gathered across
 * many works.
 */
using Jalrinix.StandardWork.Exec.Inspects;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.InspectResults;

public interface IInspectResultRepository : IRepository<InspectResult, Guid>
{
    /// <summary>
    /// Every filter is optional. By default sorting is null, skipCount is 0 and maxResultCount is
    /// int.MaxValue, so one signature serves both full lists and pages.
    /// </summary>
    Task<List<InspectResult>> GetListAsync(Guid? workId = null, Guid? deviceId = null, Guid? inspectItemId = null,
        Guid? workResultIdentity = null, NoteType? type = null, string sorting = null, int maxResultCount = int.MaxValue,
        int skipCount = 0, CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes the same filters as GetListAsync but no paging, so one set of arguments can feed both
    /// the count and the page.
    /// </summary>
    Task<long> GetCountAsync(Guid? workId = null, Guid? deviceId = null, Guid? inspectItemId = null,
        Guid? workResultIdentity = null, NoteType? type = null, CancellationToken cancellationToken = default);

    Task<List<InspectResult>> GetListByResultAsync(Guid workResultIdentity, CancellationToken cancellationToken = default);

    /// <summary>
    /// Here workResultIdentity is required, while work, device and item are optional.
    /// </summary>
    Task<InspectResult> FindAsync(Guid workResultIdentity, Guid? workId = null, Guid? deviceId = null, Guid? inspectItemId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Unlike the other queries, noteType is not nullable and defaults to Insert, so a caller that
    /// wants replies must pass NoteType.Reply.
    /// </summary>
    Task<IList<InspectResult>> FindListbyIdAsync(Guid identity, Guid? workId = null, Guid? deviceId = null,
        Guid? inspectItemId = null, NoteType noteType = NoteType.Insert, CancellationToken cancellationToken = default);

    Task<List<InspectResult>> GetListAllByWorkAsync(IEnumerable<Guid> workIds);
}

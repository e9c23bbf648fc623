/*
 * Read-only access to inspect item results, with a device-narrowed list. Note that its paging
 * parameters take skipCount before maxResultCount.
 */
using Jalrinix.StandardWork.Exec.Result;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.InspectItemResults;

public interface IInspectItemResultReadOnlyRepository : IReadOnlyBasicRepository<InspectItemResult, Guid>
{
    Task<List<InspectItemResult>> GetListAsync(Guid? deviceId, int skipCount = 0, int maxResultCount = int.MaxValue);
}

/*
 * Reads WorkTaskGroup rows by work, version, device and SortNum. The count, sort maximum and list
 * queries share one filter: a null workId drops the work filter, and a null or empty workVersion
 * drops the version filter, while omitting the version argument filters to "1.0". Lists come back
 * by ascending SortNum except the sort-range read, and GetCurrentSortAsync gives the highest
 * SortNum within the same filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Result;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Threading;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.WorkDesign.TaskGroups;

/// <summary>
/// 设备工作任务组仓储接口实现
/// </summary>
public class EfCoreWorkTaskGroupRepository : EfCoreRepository<IStandardWorkDbContext, WorkTaskGroup, Guid>, IWorkTaskGroupRepository
{
    public EfCoreWorkTaskGroupRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) :
        base(dbContextProvider)
    {
    }

    /// <summary>
    /// 查询工作任务组，若指定设备，则查询设备的任务组
    /// </summary>
    public async Task<WorkTaskGroup> FindAsync(Guid WorkId, string version, Guid deviceId,
        CancellationToken cancellationToken = default)
    {
        // All three keys are always compared, so a group is found only for that exact work,
        // version string and device; null is returned otherwise.
        return await (await GetQueryableAsync())
            .Where(x => x.WorkId == WorkId && x.WorkVersion == version && x.DeviceId == deviceId).FirstOrDefaultAsync(
                GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    /// <summary>
    /// 根据设备查询任务组
    /// </summary>
    public async Task<WorkTaskGroup> FindByDeviceAsync(Guid deviceId)
    {
        var query = await GetQueryableAsync();
        // Matches a group of any work and version for the device; no cancellation token is passed,
        // and with several matches no ordering decides which one returns.
        return await query.Where(x => x.DeviceId == deviceId)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// 统计工程任务组
    /// </summary>
    public async Task<int> GetCountAsync(Guid? workId = null, string workVersion = "1.0",
        CancellationToken cancellationToken = default)
    {
        // Pass workVersion null or empty to count over all versions; leaving it out counts only
        // version "1.0".
        return await (await GetQueryableAsync())
            .WhereIf(workId.HasValue, x => x.WorkId == workId.Value)
            .WhereIf(!workVersion.IsNullOrEmpty(), x => x.WorkVersion == workVersion)
            .CountAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public async Task<int> GetCurrentSortAsync(Guid? workId = null, string workVersion = "1.0",
        CancellationToken cancellationToken = default)
    {
        var query = (await GetQueryableAsync())
            .WhereIf(workId.HasValue, x => x.WorkId == workId.Value)
            .WhereIf(!workVersion.IsNullOrEmpty(), x => x.WorkVersion == workVersion).Select(x
                => x.SortNum);
        // An empty match returns 0 because MaxAsync on an empty non-nullable sequence throws;
        // SortNum values 2, 4 and 7 give 7.
        if (!await query.AnyAsync()) return 0;
        return await query.MaxAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取工程任务组列表
    /// </summary>
    public async Task<List<WorkTaskGroup>> GetListAllAsync(Guid? workId = null, string workVersion = "1.0",
        CancellationToken cancellationToken = default)
    {
        // Returns every matching group with no paging.
        return await (await GetQueryableAsync())
            .WhereIf(workId.HasValue, x => x.WorkId == workId.Value)
            .WhereIf(!workVersion.IsNullOrEmpty(), x => x.WorkVersion == workVersion)
            .OrderBy(x => x.SortNum)
            .ToListAsync(GetCancellationToken(cancellationToken));
    }
    /// <summary>
    /// 获取工程任务组列表
    /// </summary>
    public async Task<IList<WorkTaskGroup>> GetListAsync(Guid? workId = null, string workVersion = "1.0",
        int maxResultCount = int.MaxValue, int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        // skipCount 0 with maxResultCount 10 gives the ten lowest-SortNum groups for the filter.
        return await (await GetQueryableAsync())
            .WhereIf(workId.HasValue, x => x.WorkId == workId.Value)
            .WhereIf(!workVersion.IsNullOrEmpty(), x => x.WorkVersion == workVersion)
            .OrderBy(x => x.SortNum).PageBy(skipCount, maxResultCount)
            .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public async Task<List<WorkTaskGroup>> GetListBySortNumAsync(Guid WorkId, string workVersion, int beginSortNum,
        int endSortNum,
        CancellationToken cancellationToken = default)
    {
        // Both bounds are inclusive, unlike the condition repository's range read: beginSortNum 2
        // and endSortNum 5 return SortNum 2 through 5, unordered; the work id is always required.
        return await (await GetQueryableAsync()).Where(x => x.WorkId == WorkId)
            .WhereIf(!workVersion.IsNullOrEmpty(), x => x.WorkVersion == workVersion)
            .Where(x => x.SortNum >= beginSortNum && x.SortNum <= endSortNum)
            .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }
}

/*
 * Reads Condition rows, each query starting from GetQueryableAsync and narrowing by optional task
 * and inspect-item ids; a null id adds no filter, so passing neither searches every condition.
 * Single and paged reads eager-load Actions, while the count, the sort maximum and the sort-range
 * read leave them unloaded. GetCurrentSortAsync and GetListBySortAsync both work on SortNum, the
 * value GetListAsync orders by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Threading;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.WorkDesign.Conditions;

/// <summary>
/// 条件定义仓储接口实现
/// </summary>
public class EfCoreConditionRepository : EfCoreRepository<IStandardWorkDbContext, Condition, Guid>,
    IConditionRepository
{
    public EfCoreConditionRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(
        dbContextProvider)
    {
    }

    public async Task<Condition> FindAsync(string name, Guid? workTaskId = null, Guid? inspectItemId = null,
        CancellationToken cancellationToken = default)
    {
        // Name must match exactly; no ordering is applied, so with several matches the database
        // decides which row comes back, and null is returned when none match.
        return await (await GetQueryableAsync()).WhereIf(workTaskId.HasValue, x => x.TaskId == workTaskId)
            .WhereIf(inspectItemId.HasValue, x => x.InspectItemId == inspectItemId).Include(x => x.Actions)
            .Where(x => x.ConditionName == name).FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
    }

    public async Task<int> GetCountAsync(Guid? workTaskId = null, Guid? inspectItemId = null,
        CancellationToken cancellationToken = default)
    {
        return await (await GetQueryableAsync()).WhereIf(workTaskId.HasValue, x => x.TaskId == workTaskId)
            .WhereIf(inspectItemId.HasValue, x => x.InspectItemId == inspectItemId)
            .CountAsync(GetCancellationToken(cancellationToken));
    }

    public async Task<int> GetCurrentSortAsync(Guid? workTaskId = null, Guid? inspectItemId = null,
        CancellationToken cancellationToken = default)
    {
        var query = (await GetQueryableAsync()).WhereIf(workTaskId.HasValue, x => x.TaskId == workTaskId)
            .WhereIf(inspectItemId.HasValue, x => x.InspectItemId == inspectItemId).Select(x => x.SortNum);
        // MaxAsync over an empty set of non-nullable ints throws, so the AnyAsync check returns 0
        // instead; for SortNum values 1, 3 and 5 the result is 5.
        if (!await query.AnyAsync()) return 0;
        return await query.MaxAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    /// <summary>
    /// Matching conditions with Actions, ordered by SortNum and paged by skipCount and
    /// maxResultCount.
    /// </summary>
    public async Task<IList<Condition>> GetListAsync(Guid? workTaskId = null, Guid? inspectItemId = null,
        int maxResultCount = int.MaxValue, int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        // PageBy skips then takes, so skipCount 20 with maxResultCount 10 yields the 21st to 30th
        // conditions by ascending SortNum.
        return await (await GetQueryableAsync()).WhereIf(workTaskId.HasValue, x => x.TaskId == workTaskId)
            .WhereIf(inspectItemId.HasValue, x => x.InspectItemId == inspectItemId)
            .Include(x => x.Actions).OrderBy(x => x.SortNum).PageBy(skipCount, maxResultCount)
            .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public async Task<IList<Condition>> GetListBySortAsync(Guid workTaskId, int beginSortNum, int endSortNum,
        CancellationToken cancellationToken = default)
    {
        // The lower bound is exclusive and the upper inclusive: beginSortNum 2 and endSortNum 5
        // return SortNum 3, 4 and 5, unordered and without Actions.
        return await (await GetQueryableAsync()).Where(x => x.TaskId == workTaskId)
            .Where(x => x.SortNum > beginSortNum && x.SortNum <= endSortNum)
            .ToListAsync(GetCancellationToken(cancellationToken));
    }
}

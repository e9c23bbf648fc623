/*
 * Reads TaskGroupStateCategory rows with their Items: both finds, by id or by exact name, load
 * Items and return null when nothing matches, while the base list override loads them only on
 * request and the paged list always loads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Threading;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.WorkDesign.TaskGroupStates;

/// <summary>
/// 工作任务组经状态分类仓储接口实现
/// </summary>
public class
    EfCoreTaskGroupStateCategoryRepository : EfCoreRepository<IStandardWorkDbContext, TaskGroupStateCategory, Guid>,
    ITaskGroupStateCategoryRepository
{
    public EfCoreTaskGroupStateCategoryRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) :
        base(dbContextProvider)
    {
    }

    public override async Task<TaskGroupStateCategory> FindAsync(Guid id, bool includeDetails = true,
        CancellationToken cancellationToken = default)
    {
        // Items are loaded whether or not includeDetails is set.
        return await (await GetQueryableAsync()).Include(x => x.Items).Where(x => x.Id == id)
            .FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
    }

    public async Task<TaskGroupStateCategory> FindAsync(string name, CancellationToken cancellationToken = default)
    {
        return await (await GetQueryableAsync()).Include(x => x.Items).Where(x => x.Name == name)
            .FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
    }

    public override async Task<List<TaskGroupStateCategory>> GetListAsync(bool includeDetails = false,
        CancellationToken cancellationToken = default)
    {
        // With the default includeDetails false, categories come back with Items unloaded.
        return await (await GetQueryableAsync()).IncludeIf(includeDetails, x => x.Items)
            .ToListAsync(GetCancellationToken(cancellationToken));
    }

    public async Task<IList<TaskGroupStateCategory>> GetListAsync(int maxResultCount = int.MaxValue, int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        // Skip and Take run with no OrderBy, so page contents follow database order; skipCount 10
        // and maxResultCount 5 return rows 11 to 15 of that order.
        return await (await GetQueryableAsync()).Include(x => x.Items).Skip(skipCount).Take(maxResultCount)
            .ToListAsync(GetCancellationToken(cancellationToken));
    }
}

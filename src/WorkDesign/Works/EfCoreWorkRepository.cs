/*
 * Queries Work aggregates through Entity Framework Core. GetCountAsync, GetListAsync and
 * GetWorkDescListAsync share one chain of optional filters, each applied only when its argument is
 * given. Related collections are loaded either through Include or, in FindWithDetailsAsync, by
 * explicit loading after the row is found. The task-group and task counts use the caller's
 * version, or else the work's current version, which is worked out from its loaded Details.
 * ErrorDescriber is read only by GetAsync, to build the error it throws when a query fails.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.AbpExtensions.ErrorCodes;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Jalrinix.StandardWork.WorkDesign.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.PostgreSql;

namespace Jalrinix.StandardWork.WorkDesign.Works;

public class EfCoreWorkRepository : EfCoreRepository<IStandardWorkDbContext, Work, Guid>, IWorkRepository
{
    protected WorkDesignErrorDescriber ErrorDescriber { get; set; }

    public EfCoreWorkRepository(WorkDesignErrorDescriber designErrorDescriber
        , IDbContextProvider<IStandardWorkDbContext> dbContextProvider)
        : base(dbContextProvider)
    {
        ErrorDescriber = designErrorDescriber;
    }

    public async Task<Work?> FindByTitleAsync(Guid organizationUnit, string title, CancellationToken cancellationToken = default)
    {
        // Title must match exactly within the one organization unit; with no ordering, if several
        // works share a title, which one comes back is not fixed, and none gives null.
        return await((await GetQueryableAsync())
                .Where(x => x.OrganizationUnitId == organizationUnit && x.Title == title))
            .FirstOrDefaultAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public async Task<Work?> FindWithDetailsAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // An unknown id returns null before any collection load is tried; Details and Users are
        // then loaded onto the tracked work one after the other.
        var work = await FindAsync(id, includeDetails: false, cancellationToken: cancellationToken);
        if (work == null) return null;
        await EnsureCollectionLoadedAsync(work, x => x.Details);
        await EnsureCollectionLoadedAsync(work, x => x.Users);

        return work;
    }

    public async Task<int> GetCountAsync(
        Guid? creator = null,
        List<Guid>? organizationUnits = null,
        Guid? userId = null,
        WorkState? state = null,
        bool withOpened = false,
        WorkType? workType = null,
        CancellationToken cancellationToken = default)
    {
        return await((await GetQueryableAsync())
                .IncludeDetails()
                .WhereIf(creator.HasValue, x => x.CreatorId.HasValue && x.CreatorId.Value == creator.Value)
                .WhereIf(organizationUnits != null, x => withOpened && x.IsOpen || organizationUnits!.Contains(x.OrganizationUnitId)
                )
                .WhereIf(userId.HasValue, x => withOpened && x.IsOpen || !x.Users.Any() || x.Users.Any(u => u.UserId == userId.Value))
                .WhereIf(state.HasValue, x => x.State == state)
                .WhereIf(workType.HasValue, x => x.WorkType == workType)
            ).CountAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public async Task<IList<Work>> GetListAsync(
        Guid? creator = null,
        List<Guid>? organizationUnits = null,
        Guid? userId = null,
        WorkState? state = null,
        bool withOpened = false,
        WorkType? workType = null,
        bool includeDetails = true,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        // Rows are ordered by CreationTime before PageBy, so pages follow a fixed order; the
        // defaults of skipCount 0 and maxResultCount int.MaxValue return the whole filtered set.
        return await ((await GetQueryableAsync()).IncludeDetails(includeDetails)
            .WhereIf(creator.HasValue, x => x.CreatorId.HasValue && x.CreatorId.Value == creator.Value)
            .WhereIf(organizationUnits != null, x => withOpened && x.IsOpen || organizationUnits!.Contains(x.OrganizationUnitId))
            .WhereIf(userId.HasValue, x => withOpened && x.IsOpen || !x.Users.Any() || x.Users.Any(u => u.UserId == userId.Value))
            .WhereIf(state.HasValue, x => x.State == state)
            .WhereIf(workType.HasValue, x => x.WorkType == workType)
            .OrderBy("CreationTime")
            .PageBy(skipCount, maxResultCount)
        ).ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public override async Task<Work?> GetAsync(Guid id, bool includeDetails = true,
        CancellationToken cancellationToken = default)
    {
        // A failure during the query is reported as work-not-found, except cancellation and
        // database errors, which are thrown as they are. A missing id returns null.
        try
        {
            return await((await GetDbSetAsync()).IncludeDetails(includeDetails)).FirstOrDefaultAsync(x => x.Id == id, cancellationToken);
        }
        catch (Exception e) when (e is not (OperationCanceledException or DbException))
        {
            throw new JalrizoUserFriendlyException(ErrorDescriber.WorkNotFound);
        }
    }

    public async Task<int> GetTaskGroupCountAsync(Guid workId, string? version = null)
    {
        // The context is needed to reach TaskGroups, which this repository's Work queryable does
        // not expose.
        var dbContext = await GetDbContextAsync();
        var work = await(await GetQueryableAsync()).Include(x => x.Details).FirstOrDefaultAsync(x => x.Id == workId);
        // When no version is given, the work's current version is used, which needs Details
        // loaded. An unknown workId or a work without a current version counts no groups.
        var currentVersion = version.IsNullOrEmpty() ? work?.CurrentVersion?.Version : version;

        return await dbContext.TaskGroups.Where(x => x.WorkId == workId).Where(x => x.WorkVersion == currentVersion)
            .CountAsync();
    }

    public async Task<int> GetTaskCountAsync(Guid workId, string? version = null)
    {
        var work = await(await GetQueryableAsync()).Include(x => x.Details).FirstOrDefaultAsync(x => x.Id == workId);
        // Same version choice as GetTaskGroupCountAsync: an empty string counts as no version
        // given.
        var currentVersion = version.IsNullOrEmpty() ? work?.CurrentVersion?.Version : version;

        var dbContext = await GetDbContextAsync();
        // Takes two queries: the matching group ids first, then the tasks whose TaskGroupId is
        // among them; no matching groups gives a count of 0.
        var taskGroupIds = await dbContext.TaskGroups.Where(x => x.WorkId == workId).Where(x => x.WorkVersion == currentVersion)
            .Select(x => x.Id).ToListAsync();
        return await dbContext.Tasks.Where(x => taskGroupIds.Contains(x.TaskGroupId)).CountAsync();
    }

    public async Task<List<Guid>?> GetUserIdsAsync(Guid id)
    {
        var work = await(await GetQueryableAsync()).Include(x => x.Users).FirstOrDefaultAsync(x => x.Id == id);
        // Null means the work does not exist; an empty list means it exists with no users.
        return work?.Users.Select(x => x.UserId).ToList();
    }

    public async Task<List<Work>> GetListByIdsAsync(IList<Guid> ids)
    {
        // Ids with no matching work are skipped and duplicate ids add no extra rows; no ordering
        // is applied, so the result need not follow the order of ids.
        return await((await GetQueryableAsync()).Where(x => ids.Contains(x.Id))).IncludeDetails().ToListAsync();
    }

    public async Task<List<WorkDesc>> GetWorkDescListAsync(Guid? creator = null, List<Guid>? organizationUnits = null, Guid? userId = null,
        WorkState? state = null, bool withOpened = false, WorkType? workType = null, CancellationToken cancellationToken = default)
    {
        // Same filters as GetCountAsync, but without IncludeDetails and without paging, so every
        // matching work is read.
        var queryable = (await GetQueryableAsync())
            .WhereIf(creator.HasValue, x => x.CreatorId.HasValue && x.CreatorId.Value == creator.Value)
            .WhereIf(organizationUnits != null, x => withOpened && x.IsOpen || organizationUnits!.Contains(x.OrganizationUnitId)
            )
            .WhereIf(userId.HasValue, x => withOpened && x.IsOpen || !x.Users.Any() || x.Users.Any(u => u.UserId == userId.Value))
            .WhereIf(state.HasValue, x => x.State == state)
            .WhereIf(workType.HasValue, x => x.WorkType == workType);

        // Details are included because CurrentVersion is derived from them; the projection below
        // runs in memory.
        var source = await queryable.Include(x => x.Details).ToListAsync();
        
        // Version and VersionId are both null for a work that has no current version.
        return source.Select(x => new WorkDesc()
        {
            Id = x.Id,
            Version = x.CurrentVersion?.Version,
            VersionId = x.CurrentVersion?.Id,
        }).ToList();
    }
}

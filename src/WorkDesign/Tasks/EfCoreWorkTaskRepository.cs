/*
 * Reads WorkTask rows through ABP's EF Core repository base, building each query from
 * GetQueryableAsync and passing the caller's token through GetCancellationToken. Optional task
 * group and device filters are added only when a value is given, so null arguments widen the query
 * instead of matching nothing. GetCountByWorkAsync first resolves a work and its version to a task
 * group via the DbContext's Works and TaskGroups sets, then hands that group to GetCountAsync.
 * GetCurrentSortAsync reports the highest SortNum, and GetListBySortNumAsync selects tasks by
 * SortNum range.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using System.Linq.Expressions;
using Jalrinix.StandardWork.WorkDesign.Works;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Volo.Abp.Data;
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Volo.Abp;

namespace Jalrinix.StandardWork.WorkDesign.Tasks
{
    /// <summary>
    /// Inherits the generic create, read, update and delete members for WorkTask keyed by Guid, and
    /// adds the task-group, device and sort-number queries below.
    /// </summary>
    public class EfCoreWorkTaskRepository : EfCoreRepository<IStandardWorkDbContext, WorkTask, Guid>, IWorkTaskRepository
    {
        /// <summary>
        /// The public setter lets a caller or container swap in a real logger after construction.
        /// </summary>
        public ILogger<EfCoreWorkTaskRepository> Logger { get; set; }

        public EfCoreWorkTaskRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
            // Starts as the no-op logger so Logger is never null even when nothing replaces it.
            Logger = NullLogger<EfCoreWorkTaskRepository>.Instance;
        }

        /// <summary>
        /// 根据任务分组标识,设备标识以及检查项获取工作任务
        /// </summary>
        /// <param name="taskGroupId"></param>
        /// <param name="deviceId"></param>
        /// <param name="inspectItemId"></param>
        /// <param name="cancellationToken">取消操作时通知的标记</param>
        /// <returns></returns>
        public async Task<WorkTask> GetAsync(Guid taskGroupId, Guid deviceId, Guid inspectItemId, CancellationToken cancellationToken = default)
        {
            // Yields null when no task matches all three ids; with no OrderBy, if several tasks
            // share the triple, which one comes back is left to the database.
            return await (await GetQueryableAsync()).Where(x => x.TaskGroupId == taskGroupId && x.DeviceId == deviceId && x.InspectItemId == inspectItemId).FirstOrDefaultAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// 根据任务分组标识,设备标识获取工作任务数量
        /// </summary>
        /// <param name="taskGroupId">任务分组标识</param>
        /// <param name="deviceId">设备标识</param>
        /// <param name="cancellationToken">取消操作时通知的标记</param>
        /// <returns>返回工作任务数量</returns>
        public async Task<int> GetCountAsync(Guid? taskGroupId = null, Guid? deviceId = null, CancellationToken cancellationToken = default)
        {
            // With both arguments null no filter is added and every task is counted.
            var query = (await GetQueryableAsync()).WhereIf(taskGroupId.HasValue, x => x.TaskGroupId == taskGroupId.Value)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId.Value);
            return await query.CountAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// 根据作业以及版本号获取工作任务数量
        /// </summary>
        /// <param name="workId">作业标识</param>
        /// <param name="deviceId">设备标识</param>
        /// <param name="version">版本号</param>
        /// <param name="cancellationToken">取消操作时通知的标记</param>
        /// <returns>返回工作任务数量</returns>
        public async Task<int> GetCountByWorkAsync(Guid workId, Guid deviceId, string? version = null, CancellationToken cancellationToken = default)
        {
            // A missing work, a work without a current version or no matching task group is
            // reported as a count of 0; other failures are thrown.
            try
            {
                var work = await (await GetDbContextAsync()).Works.Include(x => x.Details).FirstOrDefaultAsync(x => x.Id == workId);
                // A null or empty version falls back to the work's current version; for example,
                // passing "2" looks for the group with WorkVersion "2" whatever the current
                // version is.
                var currentVersion = version.IsNullOrEmpty() ? work.CurrentVersion.Version : version;
                // A missing group leaves taskGroup null, and reading taskGroup.Id on the next line
                // throws the exception caught below.
                var taskGroup = await (await GetDbContextAsync()).TaskGroups.FirstOrDefaultAsync(x => x.WorkId == workId && x.WorkVersion == currentVersion && x.DeviceId == deviceId);
                // The count is narrowed by both the resolved group and the device, even though the
                // group was already matched on the same device.
                return await GetCountAsync(taskGroup.Id, deviceId, cancellationToken);
            }
            catch (NullReferenceException)
            {
                // Only NullReferenceException is turned into 0; database or cancellation errors
                // still reach the caller.
                return 0;
            }
        }

        /// <summary>
        /// 获取当前任务排序码
        /// </summary>
        /// <param name="taskGroupId">任务分组标识</param>
        /// <param name="deviceId">设备标识</param>
        /// <param name="cancellationToken">取消操作时通知的标记</param>
        /// <returns>返回任务排序码数量</returns>
        public async Task<int> GetCurrentSortAsync(Guid? taskGroupId = null, Guid? deviceId = null, CancellationToken cancellationToken = default)
        {
            var queryable = (await GetQueryableAsync()).WhereIf(taskGroupId.HasValue, x => x.TaskGroupId == taskGroupId.Value)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId.Value)
                .Select(x => x.SortNum);
            // MaxAsync over an empty sequence of non-nullable int throws, so the emptiness check
            // comes first and an empty group or device reports 0. This costs two queries, and this
            // check does not receive the cancellation token.
            if (!await queryable.AnyAsync()) { return 0; }
            // For sort numbers 1, 2 and 5 in the group this returns 5.
            return await queryable.MaxAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取同步任务列表
        /// </summary>
        /// <param name="taskGroupId">任务分组标识</param>
        /// <param name="deviceId">设备标识</param>
        /// <param name="includeConditions">包含条件</param>
        /// <param name="maxResultCount">最大返回数</param>
        /// <param name="skipCount">忽略数</param>
        /// <param name="cancellationToken">取消操作时通知的标记</param>
        /// <returns>工作任务列表</returns>
        public async Task<IList<WorkTask>> GetListAsync(Guid? taskGroupId = null,
            Guid? deviceId = null,
            bool includeConditions = false,
            int maxResultCount = int.MaxValue,
            int skipCount = 0,
            CancellationToken cancellationToken = default)
        {
            // Skip and max count apply to tasks; each task of the page comes with all of its
            // conditions and their actions when includeConditions is true.
            return await (await GetQueryableAsync()).WhereIf(taskGroupId.HasValue, x => x.TaskGroupId == taskGroupId.Value)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId.Value)
                .IncludeConditions(includeConditions)
                .OrderBy(x => x.CreationTime)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the tasks of one group whose SortNum lies in the half-open range above
        /// beginSortNum up to and including endSortNum, in no guaranteed order.
        /// </summary>
        public async Task<IList<WorkTask>> GetListBySortNumAsync(Guid taskGroupId, int beginSortNum, int endSortNum, CancellationToken cancellationToken = default)
        {
            // For beginSortNum 2 and endSortNum 5 this keeps SortNum 3, 4 and 5; equal bounds
            // return an empty list.
            return await (await GetQueryableAsync()).Where(x => x.TaskGroupId == taskGroupId)
                .Where(x => x.SortNum > beginSortNum && x.SortNum <= endSortNum)
                .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取同步任务列表,完整返回所有数据
        /// </summary>
        /// <param name="taskGroupId">任务分组标识</param>
        /// <param name="deviceId">设备标识</param>
        /// <param name="includeConditions">包含条件</param>
        /// <param name="cancellationToken">取消操作时通知的标记</param>
        /// <returns>工作任务列表</returns>
        public async Task<IList<WorkTask>> GetListAllAsync(Guid? taskGroupId = null,
            Guid? deviceId = null,
            bool includeConditions = false,
            CancellationToken cancellationToken = default)
        {
            // Unlike GetListAsync there is no paging, so every matching task is loaded, oldest
            // first.
            return await (await GetQueryableAsync()).WhereIf(taskGroupId.HasValue, x => x.TaskGroupId == taskGroupId.Value)
                .WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId.Value)
                .IncludeConditions(includeConditions)
                .OrderBy(x => x.CreationTime).ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// 根据任务分组,检测项获取工作任务
        /// </summary>
        /// <param name="taskGroupId"></param>
        /// <param name="inspectItemId"></param>
        /// <returns></returns>
        public async Task<WorkTask> FindByGroupAsync(Guid taskGroupId, Guid inspectItemId, CancellationToken cancellationToken = default)
        {
            // Yields null when the group has no task for that inspect item; the device is not part
            // of the filter, so tasks of any device in the group can match.
            return await (await GetQueryableAsync()).Where(x => x.TaskGroupId == taskGroupId && x.InspectItemId == inspectItemId).FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
        }
    }
}

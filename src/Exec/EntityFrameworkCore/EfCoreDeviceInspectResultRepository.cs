using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.DeviceResults;
using Jalrinix.StandardWork.Exec.Result;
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

namespace Jalrinix.StandardWork.Exec.EntityFrameworkCore
{
    /// <summary>
    /// 设备巡检记录 存储实现
    /// </summary>
    public class EfCoreDeviceInspectResultRepository : EfCoreRepository<IStandardWorkDbContext, DeviceInspectResult, Guid>,
        IDeviceInspectResultRepository
    {

        /// <summary>
        /// 标准工作数据库上下文
        /// </summary>
        public EfCoreDeviceInspectResultRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }
        /// <summary>
        /// 获取巡检结果对象
        /// </summary>
        /// <param name="deviceId">设备id</param>
        /// <param name="workResultIdentity">工作结果唯一编号</param>
        public async Task<DeviceInspectResult> FindAsync(Guid deviceId, Guid workResultIdentity, CancellationToken cancellationToken = default)
        {
            // The first match is returned, or null if nothing matches. No ordering is applied, so
            // if several records share a device and work result, which one comes back is not
            // fixed.
            return await (await GetQueryableAsync())
                 .FirstOrDefaultAsync(x => x.DeviceId == deviceId && x.WorkResultIdentity == workResultIdentity, GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }
        /// <summary>
        /// 获取记录条数
        /// </summary>
        /// <param name="filter">过滤</param>
        /// <param name="workResultIdentity">关联的工作结果 唯一编号</param>
        /// <param name="workId">工作编号</param>
        /// <param name="deviceId">设备编号</param>
        /// <param name="userId">创建记录用户id</param>
        /// <param name="status">记录状态</param>
        /// <param name="resultStatus">识别结果</param>
        /// <param name="beginTime">记录产生时间 起始</param>
        /// <param name="endTime">记录产生时间 结束</param>
        public async Task<int> GetCountAsync(string filter = "", Guid? workResultIdentity = null, Guid? workId = null, Guid? deviceId = null, Guid? userId = null, int status = 1, ResultStatus? resultStatus = null, DateTime? beginTime = null, DateTime? endTime = null, CancellationToken cancellationToken = default)
        {
            // The status filter applies only when status is 1, so any other value counts records
            // of every status. Each time bound applies on its own and is inclusive. A user filter
            // matches only records whose CreatorId is set.
            return await (await GetQueryableAsync())
                 .WhereIf(workId != null, x => x.WorkId == workId)
                 .WhereIf(workResultIdentity != null, x => x.WorkResultIdentity == workResultIdentity)
                 .WhereIf(userId != null, x => x.CreatorId != null && x.CreatorId == userId.Value)
                 .WhereIf(deviceId != null, x => x.DeviceId == deviceId)
                 .WhereIf(status == 1, x => x.Status == status)
                .WhereIf(resultStatus != null, x => x.ResultStatus == resultStatus)
                 .WhereIf(beginTime != null, x => x.CreationTime >= beginTime.Value)
                 .WhereIf(endTime != null, x => x.CreationTime <= endTime.Value)
                 .CountAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤</param>
        /// <param name="workResultIdentity">关联的工作结果 唯一编号</param>
        /// <param name="workId">工作编号</param>
        /// <param name="deviceId">设备编号</param>
        /// <param name="userId">创建记录用户id</param>
        /// <param name="status">记录状态</param>
        /// <param name="resultStatus">识别结果状态</param>
        /// <param name="beginTime">记录产生时间 起始</param>
        /// <param name="endTime">记录产生时间 结束</param>
        /// <param name="sorting">排序</param>
        /// <param name="maxResultCount">返回最大数据量</param>
        /// <param name="skipCount">跳过记录数</param>
        public async Task<List<DeviceInspectResult>> GetListAsync(string filter = "", Guid? workResultIdentity = null, Guid? workId = null, Guid? deviceId = null, Guid? userId = null, int status = 1, ResultStatus? resultStatus = null, DateTime? beginTime = null, DateTime? endTime = null, string sorting = nameof(DeviceInspectResult.CreationTime), int maxResultCount = int.MaxValue, int skipCount = default, CancellationToken cancellationToken = default)
        {
            // The filters are those of GetCountAsync. Sorting is a dynamic expression string
            // parsed at run time, so it must name a property of DeviceInspectResult. Null falls
            // back to CreationTime. Paging runs after ordering, so skipCount 20 with
            // maxResultCount 10 returns the 21st to 30th rows. Rows are read without tracking, so
            // changes made to them are not saved through this context.
            return await (await GetQueryableAsync())
                 .AsNoTracking()
                 .WhereIf(workId != null, x => x.WorkId == workId)
                 .WhereIf(workResultIdentity != null, x => x.WorkResultIdentity == workResultIdentity)
                 .WhereIf(userId != null, x => x.CreatorId != null && x.CreatorId == userId.Value)
                 .WhereIf(deviceId != null, x => x.DeviceId == deviceId)
                 .WhereIf(status == 1, x => x.Status == status)
                .WhereIf(resultStatus != null, x => x.ResultStatus == resultStatus)
                 .WhereIf(beginTime != null, x => x.CreationTime >= beginTime.Value)
                 .WhereIf(endTime != null, x => x.CreationTime <= endTime.Value)
               .OrderBy(sorting ?? nameof(DeviceInspectResult.CreationTime))
               .PageBy(skipCount, maxResultCount)
                 .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }
        /// <summary>
        /// 根据工作结果获取列表
        /// </summary>
        /// <param name="workResultIdentity">工作结果唯一编号</param>
        public async Task<List<DeviceInspectResult>> GetListByResultAsync(Guid workResultIdentity, CancellationToken cancellationToken = default)
        {
            // All records of the work result are returned in any status and are tracked by the
            // context.
            return await (await GetQueryableAsync())
                  .Where(x => x.WorkResultIdentity == workResultIdentity)
                  .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }
        /// <summary>
        /// 获取设备历史记录数据
        /// </summary>
        /// <param name="deviceId">设备id</param>
        /// <param name="start">起始时间</param>
        /// <param name="end">截止时间</param>
        public async Task<IList<DeviceInspectResult>> DeviceHistoryDataAsync(Guid deviceId, DateTime? start = null, DateTime? end = null, CancellationToken cancellationToken = default)
        {
            // Only records with Status above zero count as history. The time window applies only
            // when both start and end are given. With just one bound, all of the device's records
            // come back. Both bounds are inclusive.
            return await (await GetQueryableAsync()).Where(x => x.DeviceId == deviceId && x.Status > 0).WhereIf(start.HasValue && end.HasValue, x => x.CreationTime >= start && x.CreationTime <= end).ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }
        /// <summary>
        /// 获取设备的最后一次识别记录
        /// </summary>
        public async Task<DeviceInspectResult?> FindLastAsync(Guid deviceId)
        {
            // The newest record by CreationTime is returned whatever its status, or null when the
            // device has no records.
            return await (await GetQueryableAsync()).Where(x => x.DeviceId == deviceId).OrderByDescending(x => x.CreationTime).FirstOrDefaultAsync();
        }
    }
}

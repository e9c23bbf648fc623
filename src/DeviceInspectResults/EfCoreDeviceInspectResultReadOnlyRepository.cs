/*
 * Provides read-only queries over device inspection results, using the EF Core DbContext supplied
 * by the injected provider. GetListAsync narrows the results to one device only when an ID is
 * given, and sorts them newest first.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.Result;

using Microsoft.EntityFrameworkCore;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.DeviceInspectResults
{
    /// <summary>
    /// 保养日志读取库
    /// </summary>
    public class EfCoreDeviceInspectResultReadOnlyRepository : EfCoreRepository<IStandardWorkDbContext, DeviceInspectResult, Guid>, IDeviceInspectResultReadOnlyRepository
    {
        public EfCoreDeviceInspectResultReadOnlyRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }
        /// <summary>
        /// 获取检查结果列表
        /// </summary>
        public async Task<List<DeviceInspectResult>> GetListAsync(Guid? deviceId)
        {

            // A null deviceId makes WhereIf skip the filter, so results for every device are
            // returned. AsNoTracking means the context does not track the returned entities, so
            // changes made to them are not saved through it.
            return await (await GetQueryableAsync()).WhereIf(deviceId.HasValue, x => x.DeviceId == deviceId.Value).OrderByDescending(x => x.CreationTime).AsNoTracking().ToListAsync();
        }
    }
}

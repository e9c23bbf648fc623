/*
 * Reads inspection-item results for a device, newest first, in pages. The repository inherits the
 * generic ABP EF Core repository over the standard-work context, and its one query method adds an
 * optional device filter, ordering and paging. Results are loaded without change tracking, so they
 * are meant for display rather than for editing and saving back.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.Result;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.InspectItemResults
{
    public class EfCoreInspectItemResultReadOnlyRepository : EfCoreRepository<IStandardWorkDbContext, InspectItemResult, Guid>, IInspectItemResultReadOnlyRepository
    {
        public EfCoreInspectItemResultReadOnlyRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }
        /// <summary>
        /// 返回点检记录,并按点检时间倒序
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="skipCount"></param>
        /// <param name="maxResultCount"></param>
        /// <returns></returns>
        public async Task<List<InspectItemResult>> GetListAsync(Guid? deviceId, int skipCount = 0, int maxResultCount = int.MaxValue)
        {
            // With deviceId null, WhereIf skips the filter, so deviceId.Value is never read and
            // all devices are returned; AsNoTracking means changes to the returned entities are
            // not saved.
            var query = (await GetQueryableAsync()).WhereIf(deviceId.HasValue, x =>
                   x.DeviceId == deviceId.Value).AsNoTracking();
            // Ordering comes before PageBy so that pages are stable; for example, skipCount 20
            // with maxResultCount 10 returns the 21st to 30th newest records, and the defaults
            // return every record.
            return await query.OrderByDescending(x => x.InspectTime).PageBy(skipCount, maxResultCount).ToListAsync();
        }
    }
}

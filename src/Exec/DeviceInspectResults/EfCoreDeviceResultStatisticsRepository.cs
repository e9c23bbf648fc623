/*
 * Reads DeviceResultStatistics rows through the ABP Entity Framework Core repository base, which
 * supplies the queryable, DbSet and DbContext. Lookups filter by device result id, by device id,
 * or by the work result identity of the linked DeviceInspectResults row. Only the per-device query
 * turns off change tracking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Device;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.DeviceInspectResults
{
    public class EfCoreDeviceResultStatisticsRepository : EfCoreRepository<IStandardWorkDbContext, DeviceResultStatistics, Guid>, IDeviceResultStatisticsRepository
    {
        public EfCoreDeviceResultStatisticsRepository(
            IDbContextProvider<IStandardWorkDbContext> dbContextProvider
            ) : base(dbContextProvider)
        {
        }

        public async Task<DeviceResultStatistics> FindByResultAsync(Guid deviceInspectResultId, CancellationToken cancellationToken = default)
        {
            // Returns the first matching row, or null when no statistics row has this
            // DeviceResultId.
            return await (await GetQueryableAsync()).Where(x => x.DeviceResultId == deviceInspectResultId).FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
        }

        public async Task<List<DeviceResultStatistics>> GetByWorkResultIdentityAsync(Guid workResultIdentity)
        {
            var dbContext = await GetDbContextAsync();
            var dbSet = await GetDbSetAsync();
            // Inner join: results without statistics and statistics without a matching result both
            // yield nothing, before the WorkResultIdentity filter applies.
            return await (from dr in dbContext.DeviceInspectResults
                          join ds in dbSet on dr.Id equals ds.DeviceResultId
                          select new {
                              dr,
                              ds
                          })
                        .Where(x => x.ds != null && x.dr.WorkResultIdentity == workResultIdentity)
                        .Select(x => x.ds)
                        .ToListAsync();
        }

        public async Task<IList<DeviceResultStatistics>> GetListAsync(params Guid[] ids)
        {
            // The ids are matched against DeviceId, not the entity key, so passing statistics ids
            // finds nothing; an empty array gives an empty list.
            return await (await GetQueryableAsync()).Where(x => ids.Contains(x.DeviceId)).ToListAsync();
        }

        public async Task<IList<DeviceResultStatistics>> GetListbyDeviceAsync(Guid deviceId, CancellationToken cancellationToken = default)
        {
            // AsNoTracking leaves the returned entities detached, so edits to them are not picked
            // up when this context saves.
            return await (await GetQueryableAsync())
                         .AsNoTracking()
                         .Where(x => x.DeviceId == deviceId)
                         .ToListAsync(GetCancellationToken(cancellationToken));
        }
    }
}

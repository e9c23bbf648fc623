/*
 * Reads per-device statistics rows, either one row for a single device or the rows for a set of
 * devices, through the base Entity Framework Core repository.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Statistics;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.Statistics
{
    public class EfCoreDeviceStatisticsRepository : EfCoreRepository<IStandardWorkDbContext, DeviceStatistics, Guid>, IDeviceStatisticsRepository
    {
        public EfCoreDeviceStatisticsRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        /// <summary>
        /// Returns the first row for the device, or null if the device has none.
        /// </summary>
        public async Task<DeviceStatistics> FindByDeviceId(Guid deviceId)
        {
            return await (await GetQueryableAsync()).FirstOrDefaultAsync(x => x.DeviceId == deviceId);
        }

        /// <summary>
        /// Because ids is a params array, a call with no arguments passes an empty array; Contains
        /// then matches nothing, and the list comes back empty.
        /// </summary>
        public async Task<IList<DeviceStatistics>> GetListAsync(params Guid[] ids)
        {
            return await (await GetQueryableAsync()).Where(x => ids.Contains(x.DeviceId)).ToListAsync().ConfigureAwait(false);
        }
    }
}

/*
 * Loads DeviceInspectDetail aggregates by id through ABP's EF Core repository base. The two
 * lookups differ only in whether the InspectItemDetails child collection is loaded in the same
 * query.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Device;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.DeviceInspectResults
{
    public class EfCoreDeviceInspectDetailRepository : EfCoreRepository<IStandardWorkDbContext, DeviceInspectDetail, Guid>, IDeviceInspectDetailRepository
    {
        public EfCoreDeviceInspectDetailRepository(IDbContextProvider<IStandardWorkDbContext> provider) : base(provider)
        {
        }

        /// <summary>
        /// Always eager-loads InspectItemDetails, so callers get the full child list. Returns null
        /// when no row has the id.
        /// </summary>
        public async Task<DeviceInspectDetail> FindById(Guid id, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .Include(x => x.InspectItemDetails)
                .FirstOrDefaultAsync(x => x.Id == id, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// includeDetails, true by default, decides whether InspectItemDetails is joined in; with
        /// false only the parent row loads. Returns null on no match.
        /// </summary>
        public override async Task<DeviceInspectDetail> FindAsync(Guid id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync())
                .IncludeIf(includeDetails, x => x.InspectItemDetails)
                .FirstOrDefaultAsync(x => x.Id == id, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}

/*
 * Gives WarningRecord entities, keyed by Guid, the standard ABP EF Core repository behaviour,
 * bound to the concrete StandardWorkDbContext class rather than the IStandardWorkDbContext
 * interface.
 */
using System;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.InspectResults
{
    public class WarningRecordEfCoreRepository : EfCoreRepository<StandardWorkDbContext, WarningRecord, Guid>,
        IWarningRecordRepository
    {
        public WarningRecordEfCoreRepository(
            IDbContextProvider<StandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }
    }
}

/*
 * Gives InspectItemEventRepairNote entities, keyed by Guid, the standard ABP EF Core repository
 * behaviour over IStandardWorkDbContext, adding nothing beyond handing the context provider to the
 * base class.
 */
using System;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.InspectItem;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.InspectItemResults
{
    public class EfCoreInspectItemEventRepairNoteRepository : EfCoreRepository<IStandardWorkDbContext, InspectItemEventRepairNote,
            Guid>,
        IInspectItemEventRepairNoteRepository
    {
        public EfCoreInspectItemEventRepairNoteRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) :
            base(dbContextProvider)
        {
        }
    }
}

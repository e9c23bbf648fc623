/*
 * Stores inspect item detail rows through the base Entity Framework Core repository, adding one
 * method that inserts a whole list of details.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.InspectResults;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.InspectItemResults
{
    public class EfCoreInspectItemDetailRepository : EfCoreRepository<IStandardWorkDbContext, InspectItemDetail, Guid>, IInspectItemDetailRepository
    {
        public EfCoreInspectItemDetailRepository(IDbContextProvider<IStandardWorkDbContext> provider) : base(provider)
        {
        }

        public async Task BatchInsertAsync(IList<Exec.InspectItem.InspectItemDetail> details)
        {
            foreach (var detail in details)
            {
                // Each detail goes through the base InsertAsync and is awaited before the next
                // starts, so the rows are added in list order; an empty list adds nothing.
                await InsertAsync(detail);
            }
        }
    }
}

/*
 * Reads work groups from the concrete standard-work DbContext. It offers a lookup by exact name
 * and a sorted, paged listing, and both start from the queryable that the inherited repository
 * supplies.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.WorkDesign.Works;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Works
{
    public class EfCoreWorkGroupRepository : EfCoreRepository<StandardWorkDbContext, WorkGroup, Guid>, IWorkGroupRepository
    {
        public EfCoreWorkGroupRepository(IDbContextProvider<StandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        public async Task<WorkGroup> GetByNameAsync(string name)
        {
            // FirstOrDefaultAsync gives null when no group has this name, even though the declared
            // result is not nullable.
            return await (await GetQueryableAsync()).Where(x => x.Name == name).FirstOrDefaultAsync();
        }

        public async Task<List<WorkGroup>> GetWorkGroupListAsync(string? sorting = null, int maxResultCount = int.MaxValue, int skipCount = 0)
        {
            // The sorting string is parsed by System.Linq.Dynamic.Core, for example "Name desc",
            // and null falls back to ascending Name. PageBy skips skipCount rows and then takes
            // maxResultCount, so with the default arguments every group is returned.
            return await (await GetQueryableAsync()).OrderBy(sorting ?? nameof(WorkGroup.Name)).PageBy(skipCount, maxResultCount).ToListAsync();
        }
    }
}

/*
 * Reads work audit rows through the base Entity Framework Core repository, looking them up by work
 * result, by a result's auditor, by a set of results, or by the result's comprehensive audit. The
 * list queries return untracked entities, while the single-row lookups return tracked ones.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.WorkAudits;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.WorkAudits
{
    public class EfCoreWorkAuditRepository : EfCoreRepository<IStandardWorkDbContext, WorkAudit, Guid>, IWorkAuditRepository
    {
        public EfCoreWorkAuditRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        public async Task<IList<WorkAudit>> GetbyWorkResultAsync(Guid workResultId, CancellationToken cancellationToken = default)
        {
            // AsNoTracking means the returned audits are not tracked, so changes made to them are
            // not picked up by change tracking when the context saves.
            return await (await GetQueryableAsync())
                .Where(x => x.WorkResultId == workResultId).AsNoTracking()
                .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        public async Task<WorkAudit> GetbyAuditorAsync(Guid workResultId, Guid userId, CancellationToken cancellationToken = default)
        {
            // Finds this user's audit of the work result, or null if there is none. The entity is
            // tracked, so changes to it can be saved through the context.
            return await (await GetQueryableAsync())
                .FirstOrDefaultAsync(x => x.WorkResultId == workResultId && x.UserId == userId, GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        public async Task<IList<WorkAudit>> GetListbyIds(params Guid[] ids)
        {
            // The filter applies only when ids has elements. A call with no ids therefore returns
            // every audit, not an empty list.
            return await (await GetQueryableAsync())
                .WhereIf(ids.Any(), x => ids.Contains(x.WorkResultId)).AsNoTracking()
                .ToListAsync().ConfigureAwait(false);
        }

        public async Task<WorkAudit> GetComprehensiveAsync(Guid workResultId) 
        {
            // Returns the first audit of the result whose Comprehensive flag is set, or null if
            // there is none. No cancellation token is taken here.
            return await (await GetQueryableAsync())
                .FirstOrDefaultAsync(x => x.WorkResultId == workResultId && x.Comprehensive).ConfigureAwait(false);
        }
    }
}

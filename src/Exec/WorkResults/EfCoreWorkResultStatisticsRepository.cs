/*
 * Queries WorkResultStatistics rows by the WorkResult they belong to, through ABP's Entity
 * Framework Core repository base.
 */
using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.Exec.WorkResults
{
    /// <summary>
    /// 执行结果统计 仓储
    /// </summary>
    public class EfCoreWorkResultStatisticsRepository
        : EfCoreRepository<IStandardWorkDbContext, WorkResultStatistics, Guid>,IWorkResultStatisticsRepository
    {
        public EfCoreWorkResultStatisticsRepository(
            IDbContextProvider<IStandardWorkDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        /// <summary>
        /// Returns the first statistics row for the given result, or null when it has none.
        /// </summary>
        public async Task<WorkResultStatistics> FindByResultIdAsync(Guid workResultId, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync()).Where( x => x.WorkResultId == workResultId)
                .FirstOrDefaultAsync(GetCancellationToken(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The params array is turned into a Contains filter, so several ids load in one query. An
        /// empty array matches no rows and gives an empty list.
        /// </summary>
        public async Task<IList<WorkResultStatistics>> GetListAsync(params Guid[] workResultId)
        {
            return await (await GetQueryableAsync()).Where(x => workResultId.Contains(x.WorkResultId))
                .ToListAsync()
                .ConfigureAwait(false);
        }
    }
}

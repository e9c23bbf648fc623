/*
 * Looks up a DataList by exact Name and eager-loads its Items, returning the first match or null;
 * other repository operations come from the EfCoreRepository base.
 */
using System;
using System.Linq;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Threading;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.WorkDesign.DataTypes;

/// <summary>
/// 数据列表类型仓储接口实现
/// </summary>
public class EfCoreDataListRepository : EfCoreRepository<IStandardWorkDbContext, DataList, Guid>, IDataListRepository
{
    public EfCoreDataListRepository(IDbContextProvider<IStandardWorkDbContext> dbContextProvider) : base(
        dbContextProvider)
    {
    }
    
    public async Task<DataList> FindAsync(string name, CancellationToken cancellationToken = default)
    {
        // GetCancellationToken falls back to the ambient ABP token when none is passed.
        return await (await GetQueryableAsync()).Where(x => x.Name == name).Include(x => x.Items)
            .FirstOrDefaultAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }
}

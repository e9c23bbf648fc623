/*
 * Binds the shared user repository base to the standard-work database context, so local users are
 * stored through IStandardWorkDbContext; the constructor only forwards the context provider it
 * receives.
 */
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Jalrinix.AbpExtensions.Users;
using Jalrinix.AbpExtensions.Users.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.PostgreSql;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.WorkDesign.Users;

public class EfCoreLocalUserRepository : EfCoreJalrizoUserRepository<IStandardWorkDbContext>
{
    public EfCoreLocalUserRepository(
        IDbContextProvider<IStandardWorkDbContext> dbContextProvider)
        : base(dbContextProvider)
    {
    }
}

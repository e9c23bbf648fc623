// Stand-in for the maker's Jalrinix.AbpExtensions libraries (not served here): the local user, its
// EF Core mapping and repository, the repository registration helpers and the user-facing error,
// written from this project's callers.
using System.Reflection;
using Jalrinix.AbpExtensions.Users;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Jalrinix.AbpExtensions.Users
{
    public class JalrizoUser : AggregateRoot<Guid>
    {
        public JalrizoUser(Guid id, string userName)
        {
            Id = id;
            UserName = userName;
        }

        public string UserName { get; set; }

        public string Name { get; set; }
    }

    public interface IJalrizoUserRepository : IRepository<JalrizoUser, Guid>
    {
    }
}

namespace Jalrinix.AbpExtensions.Users.EntityFrameworkCore
{
    public static class JalrizoUsersModelBuilderExtensions
    {
        public static void ConfigJalrizoUsers(this ModelBuilder builder, string tablePrefix, string tableName)
        {
            builder.Entity<JalrizoUser>(b =>
            {
                b.ToTable(tablePrefix + tableName);
                b.Property(x => x.UserName).IsRequired().HasMaxLength(256);
                b.HasIndex(x => x.UserName);
            });
        }
    }

    public class EfCoreJalrizoUserRepository<TDbContext> : EfCoreRepository<TDbContext, JalrizoUser, Guid>, IJalrizoUserRepository
        where TDbContext : IEfCoreDbContext
    {
        public EfCoreJalrizoUserRepository(IDbContextProvider<TDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }
    }

    public class HdAbpExtensionsUsersEntityFrameworkCoreModule : AbpModule
    {
    }
}

namespace Jalrinix.AbpExtensions.EntityFrameworkCore
{
    public class HdAbpExtensionsEntityFrameworkCoreModule : AbpModule
    {
    }

    public static class CustomRepositoryRegistrationExtensions
    {
        public static void AddCustomRepositorie<TInterface, TImplementation>(this AbpDbContextRegistrationOptions options)
            where TImplementation : class, TInterface
            where TInterface : class
        {
            options.Services.AddTransient<TInterface, TImplementation>();
        }

        /// <summary>
        /// Registers each repository class of TEfCoreModule's assembly that derives from
        /// EfCoreRepository over TDbContext, for each of its interfaces that TDomainModule's assembly declares.
        /// </summary>
        public static void AddCustomRepositories<TDbContext, TDomainModule, TEfCoreModule>(this AbpDbContextRegistrationOptions options)
        {
            var domainAssembly = typeof(TDomainModule).Assembly;
            foreach (var repositoryType in typeof(TEfCoreModule).Assembly.GetTypes()
                         .Where(x => x.IsClass && !x.IsAbstract && IsEfCoreRepositoryOf<TDbContext>(x)))
            {
                foreach (var repositoryInterface in repositoryType.GetInterfaces().Where(x => x.Assembly == domainAssembly))
                {
                    options.Services.TryAddTransient(repositoryInterface, repositoryType);
                }
            }
        }

        private static bool IsEfCoreRepositoryOf<TDbContext>(Type type)
        {
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(EfCoreRepository<,>))
                {
                    return baseType.GetGenericArguments()[0] == typeof(TDbContext);
                }
            }

            return false;
        }
    }
}

namespace Jalrinix.AbpExtensions.ErrorCodes
{
    public class JalrizoError
    {
        public JalrizoError(string code, string description)
        {
            Code = code;
            Description = description;
        }

        public string Code { get; }

        public string Description { get; }
    }

    public class JalrizoUserFriendlyException : Exception
    {
        public JalrizoUserFriendlyException(JalrizoError error) : base(error.Description)
        {
            Error = error;
        }

        public JalrizoError Error { get; }
    }
}

// Stand-in for ABP's Volo.Abp.EntityFrameworkCore and Volo.Abp.EntityFrameworkCore.PostgreSql (not
// served here): the DbContext base, the per-scope context provider, the Npgsql option and the
// DbContext registration, handing the work on to EF Core and Npgsql.
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Volo.Abp.EntityFrameworkCore
{
    public interface IEfCoreDbContext
    {
        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        EntityEntry<TEntity> Entry<TEntity>(TEntity entity) where TEntity : class;

        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    }

    public abstract class AbpDbContext<TDbContext> : DbContext, IEfCoreDbContext
        where TDbContext : DbContext
    {
        protected AbpDbContext(DbContextOptions<TDbContext> options) : base(options)
        {
        }

        /// <summary>Stamps the creation time of each added entity that has one and has none yet.</summary>
        public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            foreach (var entry in ChangeTracker.Entries<IHasCreationTime>().Where(e => e.State == EntityState.Added))
            {
                var creationTime = entry.Property(x => x.CreationTime);
                if (creationTime.CurrentValue == default)
                {
                    creationTime.CurrentValue = DateTime.Now;
                }
            }

            return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        }
    }

    public interface IDbContextProvider<TDbContext> where TDbContext : IEfCoreDbContext
    {
        TDbContext GetDbContext();

        Task<TDbContext> GetDbContextAsync();
    }

    /// <summary>Hands out the one context of the current DI scope.</summary>
    public class DbContextProvider<TDbContext> : IDbContextProvider<TDbContext> where TDbContext : IEfCoreDbContext
    {
        private readonly IServiceProvider _serviceProvider;

        public DbContextProvider(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public TDbContext GetDbContext() => _serviceProvider.GetRequiredService<TDbContext>();

        public Task<TDbContext> GetDbContextAsync() => Task.FromResult(GetDbContext());
    }

    public class AbpDbContextOptions
    {
        /// <summary>Applies the chosen provider with the connection string of the context.</summary>
        public Action<DbContextOptionsBuilder, string> Configure { get; set; }
    }

    public static class AbpDbContextOptionsNpgsqlExtensions
    {
        public static void UseNpgsql(this AbpDbContextOptions options)
        {
            options.Configure = (builder, connectionString) => builder.UseNpgsql(connectionString);
        }
    }

    public class AbpDbContextRegistrationOptions
    {
        public AbpDbContextRegistrationOptions(Type dbContextType, IServiceCollection services)
        {
            DbContextType = dbContextType;
            Services = services;
        }

        public Type DbContextType { get; }

        public IServiceCollection Services { get; }

        /// <summary>Registers IRepository&lt;TEntity&gt; for an entity that has no repository class of its own.</summary>
        public void AddDefaultRepository<TEntity>() where TEntity : Entity
        {
            Services.AddTransient(typeof(IRepository<TEntity>),
                typeof(EfCoreRepository<,>).MakeGenericType(DbContextType, typeof(TEntity)));
        }
    }

    public static class AbpEfCoreServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the context once per DI scope, for itself and for each context interface it
        /// implements, with the connection string named by its [ConnectionStringName].
        /// </summary>
        public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services,
            Action<AbpDbContextRegistrationOptions> optionsBuilder = null)
            where TDbContext : DbContext, IEfCoreDbContext
        {
            var connectionStringName = typeof(TDbContext).GetCustomAttribute<ConnectionStringNameAttribute>()!.Name;
            services.AddDbContext<TDbContext>((serviceProvider, builder) =>
            {
                var connectionString = serviceProvider.GetRequiredService<IConfiguration>().GetConnectionString(connectionStringName);
                serviceProvider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.Configure(builder, connectionString!);
            });
            foreach (var contextInterface in typeof(TDbContext).GetInterfaces()
                         .Where(x => x != typeof(IEfCoreDbContext) && typeof(IEfCoreDbContext).IsAssignableFrom(x)))
            {
                services.AddScoped(contextInterface, serviceProvider => serviceProvider.GetRequiredService<TDbContext>());
            }

            optionsBuilder?.Invoke(new AbpDbContextRegistrationOptions(typeof(TDbContext), services));
            return services;
        }
    }

    public static class AbpEfCoreQueryableExtensions
    {
        public static IQueryable<T> IncludeIf<T, TProperty>(this IQueryable<T> source, bool condition,
            Expression<Func<T, TProperty>> path)
            where T : class
        {
            return condition ? source.Include(path) : source;
        }
    }

    public class AbpEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddTransient(typeof(IDbContextProvider<>), typeof(DbContextProvider<>));
        }
    }
}

namespace Volo.Abp.EntityFrameworkCore.PostgreSql
{
    public class AbpEntityFrameworkCorePostgreSqlModule : AbpModule
    {
        /// <summary>Lets local DateTimes be saved to timestamp columns, as the entities use them.</summary>
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }
    }
}

/*
 * Sets up the EF Core data layer for the StandardWork module at startup. The attribute lists the
 * modules that must load before this one. ConfigureServices makes PostgreSQL the provider and
 * registers StandardWorkDbContext with its repositories.
 */
using Jalrinix.AbpExtensions.EntityFrameworkCore;
using Jalrinix.AbpExtensions.Users;
using Jalrinix.AbpExtensions.Users.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec;
using Jalrinix.StandardWork.Exec.InspectResults;
using Jalrinix.StandardWork.WorkDesign;
using Jalrinix.StandardWork.WorkDesign.Users;

using Microsoft.Extensions.DependencyInjection;

using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.Modeling;
using Volo.Abp.EntityFrameworkCore.PostgreSql;
using Volo.Abp.Modularity;

namespace Jalrinix.StandardWork.EntityFrameworkCore
{
    /// <summary>
    /// ABP configures each listed module before this one, so their DbContexts and repositories are
    /// already registered when ConfigureServices runs.
    /// </summary>
    [DependsOn(
        typeof(StandardWorkDomainModule),
        typeof(AbpEntityFrameworkCoreModule),
        typeof(HdAbpExtensionsUsersEntityFrameworkCoreModule),
        typeof(Volo.Abp.SettingManagement.EntityFrameworkCore.AbpSettingManagementEntityFrameworkCoreModule),
        typeof(AbpEntityFrameworkCorePostgreSqlModule),
        typeof(Volo.Abp.BackgroundJobs.EntityFrameworkCore.AbpBackgroundJobsEntityFrameworkCoreModule),
        typeof(Volo.Abp.AuditLogging.EntityFrameworkCore.AbpAuditLoggingEntityFrameworkCoreModule),
        typeof(Volo.Abp.TenantManagement.EntityFrameworkCore.AbpTenantManagementEntityFrameworkCoreModule),
        typeof(WorkDesignDomainModule),
        typeof(ExecDomainModule),
        typeof(HdAbpExtensionsEntityFrameworkCoreModule))]
    public class StandardWorkEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // AbpDbContextOptions is configured for all contexts, so every ABP DbContext without
            // its own setting uses Npgsql.
            Configure<AbpDbContextOptions>(options =>
            {
                /* The main point to change your DBMS. */
                options.UseNpgsql();
            });

            context.Services.AddAbpDbContext<StandardWorkDbContext>(options =>
            {
                // Only InspectResultFileToken is given a default generic repository here.
                options.AddDefaultRepository<InspectResultFileToken>();

                options.AddCustomRepositorie<IJalrizoUserRepository, EfCoreLocalUserRepository>();

                // These two calls pass the IStandardWorkDbContext interface, but the call below
                // passes the concrete StandardWorkDbContext.
                options.AddCustomRepositories<IStandardWorkDbContext, WorkDesignDomainModule, StandardWorkEntityFrameworkCoreModule>();
                options.AddCustomRepositories<IStandardWorkDbContext, ExecDomainModule, StandardWorkEntityFrameworkCoreModule>();

                options.AddCustomRepositories<StandardWorkDbContext, StandardWorkDomainModule, StandardWorkEntityFrameworkCoreModule>();
            });
        }
    }
}

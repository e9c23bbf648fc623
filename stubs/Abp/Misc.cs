// Stand-ins for ABP's Volo.Abp.Data and Volo.Abp.Specifications (not served here), and plain
// stand-ins for the module classes of the SettingManagement, BackgroundJobs, AuditLogging and
// TenantManagement EF Core packages, which this layer only names as dependencies.
using System.Linq.Expressions;
using Volo.Abp.Modularity;

namespace Volo.Abp.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class ConnectionStringNameAttribute : Attribute
    {
        public ConnectionStringNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Volo.Abp.Specifications
{
    public abstract class Specification<T>
    {
        public abstract Expression<Func<T, bool>> ToExpression();
    }
}

namespace Volo.Abp.SettingManagement.EntityFrameworkCore
{
    public class AbpSettingManagementEntityFrameworkCoreModule : AbpModule
    {
    }
}

namespace Volo.Abp.BackgroundJobs.EntityFrameworkCore
{
    public class AbpBackgroundJobsEntityFrameworkCoreModule : AbpModule
    {
    }
}

namespace Volo.Abp.AuditLogging.EntityFrameworkCore
{
    public class AbpAuditLoggingEntityFrameworkCoreModule : AbpModule
    {
    }
}

namespace Volo.Abp.TenantManagement.EntityFrameworkCore
{
    public class AbpTenantManagementEntityFrameworkCoreModule : AbpModule
    {
    }
}

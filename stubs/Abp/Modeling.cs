// Stand-in for ABP's Volo.Abp.EntityFrameworkCore.Modeling (not served here): maps the audit and
// tenant columns of the interfaces an entity implements, by their property names.
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.EntityFrameworkCore.Modeling
{
    public class AbpModelBuilderConfigurationOptions
    {
        /// <summary>
        /// ABP rejects a null tablePrefix; this stub accepts it.
        /// </summary>
        public AbpModelBuilderConfigurationOptions(string tablePrefix = "", string schema = null)
        {
            TablePrefix = tablePrefix;
            Schema = schema;
        }

        public string TablePrefix { get; set; }

        public string Schema { get; set; }
    }

    public static class AbpEntityTypeBuilderExtensions
    {
        /// <summary>
        /// ABP's ConfigureByConvention also maps concurrency stamp and extra properties columns;
        /// this stub maps only creation, creator, soft-delete and tenant columns.
        /// </summary>
        public static void ConfigureByConvention(this EntityTypeBuilder b)
        {
            b.TryConfigure<IHasCreationTime>(nameof(IHasCreationTime.CreationTime), true);
            b.TryConfigure<IMustHaveCreator>(nameof(IMustHaveCreator.CreatorId), true);
            b.TryConfigure<IMayHaveCreator>(nameof(IMayHaveCreator.CreatorId), false);
            b.TryConfigure<ISoftDelete>(nameof(ISoftDelete.IsDeleted), true);
            b.TryConfigureMultiTenant();
        }

        public static void ConfigureFullAuditedAggregateRoot(this EntityTypeBuilder b) => b.ConfigureByConvention();

        public static void ConfigureFullAudited(this EntityTypeBuilder b) => b.ConfigureByConvention();

        public static void ConfigureCreationTime(this EntityTypeBuilder b) => b.ConfigureByConvention();

        public static void ConfigureMustHaveCreator(this EntityTypeBuilder b) => b.ConfigureByConvention();

        public static void ConfigureMultiTenant(this EntityTypeBuilder b) => b.TryConfigureMultiTenant();

        public static void TryConfigureMultiTenant(this EntityTypeBuilder b)
        {
            b.TryConfigure<IMultiTenant>(nameof(IMultiTenant.TenantId), false);
        }

        private static void TryConfigure<TInterface>(this EntityTypeBuilder b, string propertyName, bool required)
        {
            if (typeof(TInterface).IsAssignableFrom(b.Metadata.ClrType))
            {
                b.Property(propertyName).IsRequired(required).HasColumnName(propertyName);
            }
        }
    }
}

/*
 * Holds the table prefix and schema for this module's entity mapping, and hands both unchanged to
 * the ABP base options.
 */
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace Jalrinix.StandardWork.EntityFrameworkCore
{
    public class StandardWorkModelBuilderConfigurationOptions : AbpModelBuilderConfigurationOptions
    {
        public StandardWorkModelBuilderConfigurationOptions(
            string tablePrefix = "",
            string schema = null)
            : base(
                tablePrefix,
                schema)
        {

        }
    }
}

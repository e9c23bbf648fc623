/*
 * Declares the StandardWork domain assembly as an ABP module with no extra configuration.
 */
using Volo.Abp.Modularity;

namespace Jalrinix.StandardWork;

public class StandardWorkDomainModule : AbpModule
{
}

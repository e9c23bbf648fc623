/*
 * Declares the Exec domain assembly as an ABP module with no extra configuration.
 */
using Volo.Abp.Modularity;

namespace Jalrinix.StandardWork.Exec;

public class ExecDomainModule : AbpModule
{
}

/*
 * Declares the WorkDesign domain assembly as an ABP module with no extra configuration.
 */
using Volo.Abp.Modularity;

namespace Jalrinix.StandardWork.WorkDesign;

public class WorkDesignDomainModule : AbpModule
{
}

using Jalrinix.AbpExtensions.ErrorCodes;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.StandardWork.WorkDesign;

/// <summary>
/// The errors of the work design, for the user-friendly exceptions that its repositories throw.
/// </summary>
public class WorkDesignErrorDescriber : ITransientDependency
{
    public virtual JalrizoError WorkNotFound => new(nameof(WorkNotFound), "The work was not found.");
}

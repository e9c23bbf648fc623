namespace Jalrinix.StandardWork.WorkDesign.Works;

/// <summary>
/// A work with its current version.
/// </summary>
public class WorkDesc
{
    public Guid Id { get; set; }

    public string Version { get; set; }

    public Guid? VersionId { get; set; }
}

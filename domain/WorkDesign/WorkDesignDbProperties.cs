/*
 * Static, settable table prefix and schema for the WorkDesign module.
 */
namespace Jalrinix.StandardWork.WorkDesign;

public static class WorkDesignDbProperties
{
    public static string DbTablePrefix { get; set; } = "WorkDesign";

    public static string DbSchema { get; set; } = null;
}

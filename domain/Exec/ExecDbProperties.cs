/*
 * Static, settable table prefix and schema for the Exec module.
 */
namespace Jalrinix.StandardWork.Exec;

public static class ExecDbProperties
{
    public static string DbTablePrefix { get; set; } = "Exec";

    public static string DbSchema { get; set; } = null;
}

/*
 * Static, settable table prefix and schema for the StandardWork module.
 */
namespace Jalrinix.StandardWork;

public static class StandardWorkDbProperties
{
    public static string DbTablePrefix { get; set; } = "StandardWork";

    public static string DbSchema { get; set; } = null;
}

// Stand-in for the maker's Jalrinix.Common.Abstractions (not served here).
namespace Jalrinix.Common.Abstractions.SeverityLevels
{
    public enum ImportanceLevel
    {
        Normal = 0,
        Minor = 1,
        Major = 2,
        Critical = 3
    }
}

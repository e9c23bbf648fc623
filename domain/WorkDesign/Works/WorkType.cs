/*
 * Two kinds of work; an unset WorkType is Inspection, value zero.
 */
namespace Jalrinix.StandardWork.WorkDesign.Works;

public enum WorkType
{
    Inspection = 0,
    Maintenance = 1
}

/*
 * Work states stored as these integers; an unset state is Draft, value zero.
 */
namespace Jalrinix.StandardWork.WorkDesign.Works;

public enum WorkState
{
    Draft = 0,
    Published = 1,
    Disabled = 2
}

/*
 * The execution states of a work result: Running is 0, Completed is 1 and TimedOut is 2.
 */
namespace Jalrinix.StandardWork.Exec.WorkResults;

public enum WorkflowStatus
{
    Running = 0,
    Completed = 1,
    TimedOut = 2
}

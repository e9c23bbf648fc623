/*
 * The two kinds of inspection note: Insert has the value 0 and Reply has the value 1.
 */
namespace Jalrinix.StandardWork.Exec.Inspects;

public enum NoteType
{
    Insert = 0,
    Reply = 1
}

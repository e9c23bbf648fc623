/*
 * One work result with its Work and statistics; GetResultsAsync returns a list of these.
 */
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.WorkDesign.Works;

namespace Jalrinix.StandardWork.WorkResults;

public class WorkResultWithStatistic
{
    public WorkResult Result { get; set; }

    public Work Work { get; set; }

    public WorkResultStatistics Statistics { get; set; }
}

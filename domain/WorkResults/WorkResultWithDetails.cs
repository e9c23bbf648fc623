/*
 * One work result with its statistics and per-device results; GetWorkResultDetailsAsync returns
 * this shape.
 */
using Jalrinix.StandardWork.Exec.WorkResults;

namespace Jalrinix.StandardWork.WorkResults;

public class WorkResultWithDetails
{
    public WorkResult Result { get; set; }

    public WorkResultStatistics Statistics { get; set; }

    public List<DeviceResultWithDetails> DeviceResults { get; set; }
}

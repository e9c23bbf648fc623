/*
 * One device's inspection result with its statistics and item results; WorkResultWithDetails holds
 * a list of these.
 */
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.Result;

namespace Jalrinix.StandardWork.WorkResults;

public class DeviceResultWithDetails
{
    public DeviceInspectResult Result { get; set; }

    public DeviceResultStatistics Statistics { get; set; }

    public List<InspectItemResult> InspectItemResults { get; set; }
}

namespace Jalrinix.StandardWork.Exec.DeviceResults;

/// <summary>
/// 设备识别结果
/// </summary>
public enum ResultStatus
{
    Normal = 0,
    Abnormal = 1
}

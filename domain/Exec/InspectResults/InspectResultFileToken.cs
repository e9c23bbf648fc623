/*
 * Links one file token string to the id of an inspection result.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.StandardWork.Exec.InspectResults;

/// <summary>
/// 巡检结果附件令牌
/// </summary>
public class InspectResultFileToken : Entity
{
    public string FileToken { get; set; }

    public Guid InspectResultId { get; set; }
}

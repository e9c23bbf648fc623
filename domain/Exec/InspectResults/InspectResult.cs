/*
 * An audited, soft-deletable, tenant-scoped inspection note. It holds text and attached file
 * tokens, is tagged Insert or Reply, and is keyed to a work, device, item and work result
 * identity.
 */
using Jalrinix.StandardWork.Exec.Inspects;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.Exec.InspectResults;

/// <summary>
/// 巡检结果
/// </summary>
public class InspectResult : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid? WorkId { get; set; }

    public Guid? DeviceId { get; set; }

    public Guid? InspectItemId { get; set; }

    /// <summary>
    /// This is the only non-nullable key, so every note has a work result identity even when its
    /// work, device and item are unset.
    /// </summary>
    public Guid WorkResultIdentity { get; set; }

    public NoteType NoteType { get; set; }

    public string Text { get; set; }

    public Guid? ParentId { get; set; }

    public ICollection<InspectResultFileToken> FileTokens { get; set; } = new List<InspectResultFileToken>();
}

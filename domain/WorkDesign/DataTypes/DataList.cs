/*
 * A named, tenant-scoped, audited list whose items are name and value pairs.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.DataTypes;

/// <summary>
/// 数据类型列表
/// </summary>
public class DataList : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public string Name { get; set; }

    public ICollection<DataListItem> Items { get; set; } = new List<DataListItem>();
}

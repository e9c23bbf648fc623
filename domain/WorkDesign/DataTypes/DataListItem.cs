/*
 * One name and value entry of a data list, linked by DataListId and scoped by tenant.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.StandardWork.WorkDesign.DataTypes;

public class DataListItem : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid DataListId { get; set; }

    public string Name { get; set; }

    public string Value { get; set; }
}

// Stand-in for ABP's Volo.Abp.Ddd.Domain entity base classes and the audit and tenant interfaces
// (not served here), written from this project's callers; only the members they use.
namespace Volo.Abp.Domain.Entities
{
    /// <summary>An entity whose key is declared by its mapping (composite or none).</summary>
    public abstract class Entity
    {
    }

    public abstract class Entity<TKey> : Entity
    {
        public virtual TKey Id { get; protected set; } = default!;
    }

    public abstract class AggregateRoot<TKey> : Entity<TKey>
    {
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public interface IHasCreationTime
    {
        DateTime CreationTime { get; }
    }

    public interface IMayHaveCreator
    {
        Guid? CreatorId { get; }
    }

    public interface IMustHaveCreator
    {
        Guid CreatorId { get; }
    }

    public abstract class CreationAuditedEntity<TKey> : Entity<TKey>, IHasCreationTime, IMayHaveCreator
    {
        public virtual DateTime CreationTime { get; set; }
        public virtual Guid? CreatorId { get; set; }
    }

    public abstract class FullAuditedEntity<TKey> : CreationAuditedEntity<TKey>, ISoftDelete
    {
        public virtual DateTime? LastModificationTime { get; set; }
        public virtual Guid? LastModifierId { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual Guid? DeleterId { get; set; }
        public virtual DateTime? DeletionTime { get; set; }
    }

    /// <summary>In this stand-in an audited aggregate root carries the same columns as an audited entity.</summary>
    public abstract class FullAuditedAggregateRoot<TKey> : FullAuditedEntity<TKey>
    {
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }
}

// Stand-in for ABP's repository interfaces from Volo.Abp.Ddd.Domain (not served here): only the
// members that this project's repositories, example and tests call.
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository
    {
    }

    public interface IReadOnlyBasicRepository<TEntity> : IRepository where TEntity : Entity
    {
        Task<List<TEntity>> GetListAsync(bool includeDetails = false, CancellationToken cancellationToken = default);
    }

    public interface IReadOnlyBasicRepository<TEntity, TKey> : IReadOnlyBasicRepository<TEntity> where TEntity : Entity<TKey>
    {
        Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default);

        Task<TEntity> FindAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default);
    }

    public interface IBasicRepository<TEntity> : IReadOnlyBasicRepository<TEntity> where TEntity : Entity
    {
        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);
    }

    public interface IBasicRepository<TEntity, TKey> : IBasicRepository<TEntity>, IReadOnlyBasicRepository<TEntity, TKey>
        where TEntity : Entity<TKey>
    {
    }

    /// <summary>
    /// In ABP this interface also derives from IReadOnlyRepository and so offers GetQueryableAsync;
    /// here it adds nothing.
    /// </summary>
    public interface IRepository<TEntity> : IBasicRepository<TEntity> where TEntity : Entity
    {
    }

    public interface IRepository<TEntity, TKey> : IRepository<TEntity>, IBasicRepository<TEntity, TKey>
        where TEntity : Entity<TKey>
    {
    }
}

// Stand-in for ABP's EfCoreRepository (Volo.Abp.EntityFrameworkCore, not served here), handing the
// work on to EF Core. There is no unit of work here, so every write saves at once.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities;
using Volo.Abp.EntityFrameworkCore;

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity> : IRepository<TEntity>
        where TDbContext : IEfCoreDbContext
        where TEntity : Entity
    {
        private readonly IDbContextProvider<TDbContext> _dbContextProvider;

        public EfCoreRepository(IDbContextProvider<TDbContext> dbContextProvider)
        {
            _dbContextProvider = dbContextProvider;
        }

        /// <summary>The context of the current DI scope, for code that cannot await.</summary>
        protected virtual TDbContext DbContext => _dbContextProvider.GetDbContext();

        public virtual Task<TDbContext> GetDbContextAsync() => _dbContextProvider.GetDbContextAsync();

        protected virtual async Task<DbSet<TEntity>> GetDbSetAsync() => (await GetDbContextAsync()).Set<TEntity>();

        public virtual async Task<IQueryable<TEntity>> GetQueryableAsync() => await GetDbSetAsync();

        /// <summary>
        /// Returns the argument as given; ABP falls back to the ambient cancellation token when it
        /// is default.
        /// </summary>
        protected virtual CancellationToken GetCancellationToken(CancellationToken preferredValue = default) => preferredValue;

        public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            dbContext.Set<TEntity>().Add(entity);
            await dbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        public virtual async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            dbContext.Set<TEntity>().Update(entity);
            await dbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        /// <summary>
        /// includeDetails is ignored here; in ABP, true applies the entity's default includes.
        /// </summary>
        public virtual async Task<List<TEntity>> GetListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            return await (await GetQueryableAsync()).ToListAsync(cancellationToken);
        }

        protected virtual async Task EnsureCollectionLoadedAsync<TProperty>(TEntity entity,
            Expression<Func<TEntity, IEnumerable<TProperty>>> propertyExpression,
            CancellationToken cancellationToken = default)
            where TProperty : class
        {
            await (await GetDbContextAsync()).Entry(entity).Collection(propertyExpression).LoadAsync(cancellationToken);
        }
    }

    public class EfCoreRepository<TDbContext, TEntity, TKey> : EfCoreRepository<TDbContext, TEntity>, IRepository<TEntity, TKey>
        where TDbContext : IEfCoreDbContext
        where TEntity : Entity<TKey>
    {
        public EfCoreRepository(IDbContextProvider<TDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        /// <summary>
        /// includeDetails is ignored; ABP loads the default includes when it is true.
        /// </summary>
        public virtual async Task<TEntity> FindAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            return await (await GetDbSetAsync()).FindAsync(new object[] { id! }, cancellationToken);
        }

        /// <summary>
        /// ABP throws EntityNotFoundException here, not InvalidOperationException.
        /// </summary>
        public virtual async Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            return await FindAsync(id, includeDetails, cancellationToken)
                   ?? throw new InvalidOperationException($"There is no {typeof(TEntity).Name} with id {id}.");
        }
    }
}

// Stand-in for the repositories of ABP's Ddd.Domain, EntityFrameworkCore and EventBus packages.

namespace Volo.Abp.Domain.Repositories;

public interface IRepository<TEntity, TKey>
{
    IServiceProvider ServiceProvider { get; }
    AsyncQueryableExecuter AsyncExecuter { get; }
    Task<IQueryable<TEntity>> GetQueryableAsync();
    Task<List<TEntity>> GetListAsync();
    Task<TEntity> GetAsync(TKey id);
    Task<TEntity> InsertAsync(TEntity entity);
    Task<TEntity> UpdateAsync(TEntity entity);
    Task DeleteAsync(TKey id);
}

public class AsyncQueryableExecuter
{
    public Task<T[]> ToArrayAsync<T>(IQueryable<T> queryable) => queryable.ToArrayAsync();
    public Task<int> CountAsync<T>(IQueryable<T> queryable) => queryable.CountAsync();
}

public class EfCoreRepository<TDbContext, TEntity, TKey>(IServiceProvider serviceProvider) : IRepository<TEntity, TKey>, ITransientDependency
    where TDbContext : DbContext
    where TEntity : class
{
    private TDbContext DbContext => serviceProvider.GetRequiredService<TDbContext>();
    public IServiceProvider ServiceProvider => serviceProvider;
    public AsyncQueryableExecuter AsyncExecuter { get; } = new();

    public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult<IQueryable<TEntity>>(DbContext.Set<TEntity>());

    public Task<List<TEntity>> GetListAsync() => DbContext.Set<TEntity>().ToListAsync();

    public async Task<TEntity> GetAsync(TKey id) => await DbContext.FindAsync<TEntity>(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);

    public Task<TEntity> InsertAsync(TEntity entity)
    {
        if (entity is CreationAuditedEntity<TKey> audited)
        {
            audited.CreationTime = DateTime.Now;
        }
        return SaveAsync(DbContext.Add(entity).Entity);
    }

    public Task<TEntity> UpdateAsync(TEntity entity) => SaveAsync(DbContext.Update(entity).Entity);

    public async Task DeleteAsync(TKey id) => await SaveAsync(DbContext.Remove(await GetAsync(id)).Entity);

    /// <summary>
    /// Each write saves at once and then calls the entity-changed handlers directly. ABP saves when
    /// the unit of work completes unless autoSave is requested.
    /// </summary>
    private async Task<TEntity> SaveAsync(TEntity entity)
    {
        await DbContext.SaveChangesAsync();
        foreach (var handler in serviceProvider.GetServices<ILocalEventHandler<EntityChangedEventData<TEntity>>>())
        {
            await handler.HandleEventAsync(new EntityChangedEventData<TEntity>(entity));
        }
        return entity;
    }
}

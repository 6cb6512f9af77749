// Stand-in for the application services of ABP's Ddd.Application package.

namespace Volo.Abp.Application.Services;

public interface IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
{
    Task<TEntityDto> GetAsync(TKey id);
    Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
}

public interface ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateUpdateInput> : IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
{
    Task<TEntityDto> CreateAsync(TCreateUpdateInput input);
    Task<TEntityDto> UpdateAsync(TKey id, TCreateUpdateInput input);
    Task DeleteAsync(TKey id);
}

public abstract class ApplicationService : ITransientDependency
{
    /// <summary>
    /// Setting these two has no effect in this stub. In ABP, LocalizationResource selects the
    /// resource behind L, and ObjectMapperContext selects the mapping context used by ObjectMapper.
    /// </summary>
    protected Type LocalizationResource { get; set; }
    protected Type ObjectMapperContext { get; set; }
}

public abstract class ReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(IRepository<TEntity, TKey> repository) : ApplicationService
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected IRepository<TEntity, TKey> Repository => repository;
    /// <summary>
    /// This stub hands out AutoMapper's IMapper directly, whereas ABP exposes IObjectMapper.
    /// </summary>
    protected IMapper ObjectMapper => repository.ServiceProvider.GetRequiredService<IMapper>();
    protected CurrentTenant CurrentTenant => repository.ServiceProvider.GetRequiredService<CurrentTenant>();
    protected virtual string GetPolicyName { get; set; }
    protected virtual string GetListPolicyName { get; set; }

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        await CheckGetPolicyAsync();
        return await MapToGetOutputDtoAsync(await repository.GetAsync(id));
    }

    protected Task CheckGetPolicyAsync()
    {
        AbpAuthorizationException.Check(GetPolicyName);
        return Task.CompletedTask;
    }

    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        AbpAuthorizationException.Check(GetListPolicyName);
        var query = await CreateFilteredQueryAsync(input);
        var sorted = string.IsNullOrEmpty(input.Sorting) ? ApplyDefaultSorting(query) : query.OrderBy(input.Sorting);
        var entities = await sorted.Skip(input.SkipCount).Take(input.MaxResultCount).ToListAsync();
        return new(await query.CountAsync(), await MapToGetListOutputDtosAsync(entities));
    }

    protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input) => repository.GetQueryableAsync();

    protected virtual IQueryable<TEntity> ApplyDefaultSorting(IQueryable<TEntity> query) => query.OrderBy("Id desc");

    protected virtual Task<TEntityDto> MapToGetOutputDtoAsync(TEntity entity) => Task.FromResult(ObjectMapper.Map<TEntityDto>(entity));

    protected virtual Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities) => Task.FromResult(ObjectMapper.Map<List<TEntityDto>>(entities));
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity, TKey> repository)
    : ReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(repository)
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected virtual string CreatePolicyName { get; set; }
    protected virtual string UpdatePolicyName { get; set; }
    protected virtual string DeletePolicyName { get; set; }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        AbpAuthorizationException.Check(CreatePolicyName);
        return await MapToGetOutputDtoAsync(await Repository.InsertAsync(ObjectMapper.Map<TEntity>(input)));
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        AbpAuthorizationException.Check(UpdatePolicyName);
        return await MapToGetOutputDtoAsync(await Repository.UpdateAsync(ObjectMapper.Map(input, await Repository.GetAsync(id))));
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        AbpAuthorizationException.Check(DeletePolicyName);
        await Repository.DeleteAsync(id);
    }
}

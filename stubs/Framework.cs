// Stand-in for ABP's Ddd, EventBus, Caching, MultiTenancy, Authorization and AutoMapper packages.

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context) =>
            context.Services.AddDistributedMemoryCache().AddSingleton(typeof(IDistributedCache<>), typeof(DistributedCache<>));
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        public string Sorting { get; set; }
        public int SkipCount { get; set; }
        /// <summary>
        /// No upper bound is checked here, unlike ABP, which rejects values above
        /// MaxMaxResultCount.
        /// </summary>
        public int MaxResultCount { get; set; } = 10;
    }

    public class ListResultDto<T>(IReadOnlyList<T> items)
    {
        public IReadOnlyList<T> Items => items;
    }

    public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items) : ListResultDto<T>(items)
    {
        public long TotalCount => totalCount;
    }
}

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        /// <summary>
        /// Id has a public setter here, whereas ABP's Entity keeps the setter protected.
        /// </summary>
        public TKey Id { get; set; }
    }

    public abstract class CreationAuditedEntity<TKey> : Entity<TKey>
    {
        public DateTime CreationTime { get; set; }
    }

    public class EntityNotFoundException(Type entityType, object id) : AbpException($"No {entityType.Name} {id}");
}

namespace Volo.Abp.Domain.Entities.Events
{
    public record EntityChangedEventData<TEntity>(TEntity Entity);
}

namespace Volo.Abp.EventBus
{
    public interface ILocalEventHandler<TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }
}

namespace Volo.Abp.Caching
{
    public interface IDistributedCache<TCacheItem>
    {
        Task<TCacheItem> GetAsync(string key);
        Task SetAsync(string key, TCacheItem value);
    }

    public class DistributedCache<TCacheItem>(IDistributedCache cache) : IDistributedCache<TCacheItem>
    {
        public async Task<TCacheItem> GetAsync(string key) => await cache.GetAsync(key) is { } bytes ? JsonSerializer.Deserialize<TCacheItem>(bytes) : default;

        public Task SetAsync(string key, TCacheItem value) => cache.SetAsync(key, JsonSerializer.SerializeToUtf8Bytes(value));
    }
}

namespace Volo.Abp.MultiTenancy
{
    public class CurrentTenant : ISingletonDependency
    {
        /// <summary>
        /// Returns a no-op disposable and never switches tenant, unlike ABP, which sets the current
        /// tenant until the result is disposed.
        /// </summary>
        public IDisposable Change(Guid? id) => NullDisposable.Instance;
    }
}

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationException(string policyName) : AbpException($"{policyName} is not granted.")
    {
        public static void Check(string policyName)
        {
            if (!string.IsNullOrEmpty(policyName) && (Thread.CurrentPrincipal as ClaimsPrincipal)?.HasClaim("Permission", policyName) != true)
            {
                throw new AbpAuthorizationException(policyName);
            }
        }
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<(Assembly Assembly, bool Validate)> Maps { get; } = new();

        public void AddMaps<TModule>(bool validate = false) => Maps.Add((typeof(TModule).Assembly, validate));
    }

    public class AbpAutoMapperModule : AbpModule;

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static void AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) => services.AddSingleton(provider =>
        {
            var maps = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Maps;
            var configuration = new MapperConfiguration(expression => expression.AddMaps(maps.Select(map => map.Assembly)));
            if (maps.Any(map => map.Validate))
            {
                configuration.AssertConfigurationIsValid();
            }
            return configuration.CreateMapper();
        });
    }
}

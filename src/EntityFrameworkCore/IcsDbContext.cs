/*
 * Maps the four entities to SQLite through EF Core and supplies repositories over that context.
 * The module registers the context with the Default connection string and binds a generic
 * repository for FaceClient.
 */
namespace Zalvotia.Ics.EntityFrameworkCore;

public class IcsDbContext : DbContext
{
    /// <summary>
    /// Creates the schema when it is absent, so each new context works without migrations. An
    /// existing database is left as it is.
    /// </summary>
    public IcsDbContext(DbContextOptions<IcsDbContext> options) : base(options) => Database.EnsureCreated();

    public DbSet<TowerCraneClient> TowerCraneClients { get; set; }
    public DbSet<TowerCraneRecord> TowerCraneRecords { get; set; }
    public DbSet<TowerCraneWorkRecord> TowerCraneWorkRecords { get; set; }
    public DbSet<FaceClient> FaceClients { get; set; }
}

public class EfCoreTowerCraneClientRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<IcsDbContext, TowerCraneClient, Guid>(serviceProvider), ITowerCraneClientRepository
{
    /// <summary>
    /// Returns at most one device number, since Id is the key. An unknown id gives an empty array.
    /// </summary>
    public async Task<string[]> GetDeviceNoArrayAsync(Guid clientId) =>
        await (await GetQueryableAsync()).Where(x => x.Id == clientId).Select(x => x.DeviceNo).ToArrayAsync();
}

public class EfCoreTowerCraneRecordRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<IcsDbContext, TowerCraneRecord, Guid>(serviceProvider), ITowerCraneRecordRepository;

public class EfCoreTowerCraneWorkRecordRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<IcsDbContext, TowerCraneWorkRecord, Guid>(serviceProvider), ITowerCraneWorkRecordRepository;

public class IcsEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddDbContext<IcsDbContext>(options => options.UseSqlite(context.Services.GetConfiguration().GetConnectionString("Default")));
        // FaceClient has no repository interface of its own, so the generic one is bound
        // explicitly.
        context.Services.AddTransient<IRepository<FaceClient, Guid>, EfCoreRepository<IcsDbContext, FaceClient, Guid>>();
    }
}

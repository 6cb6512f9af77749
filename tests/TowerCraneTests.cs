/*
 * Exercises the tower crane services end to end through the host module. Each test instance uses a
 * fresh temporary SQLite file as its Default connection. The tests cover unit listing and face
 * rebinding, alarm listing and closing with the toolbar count, work record paging and the cached
 * crane pose. They also check that clearing the principal makes guarded calls throw.
 */
using Xunit;

public class TowerCraneTests
{
    /// <summary>
    /// Overriding the connection string through command-line arguments keeps tests apart, since
    /// xUnit builds a new instance for each test.
    /// </summary>
    private readonly IAbpApplicationWithInternalServiceProvider _application = AbpApplicationFactory.Create<IcsHostModule>(options =>
        options.Configuration.CommandLineArgs = ["--ConnectionStrings:Default=Data Source=" + Path.GetTempFileName()]);

    public TowerCraneTests() => _application.Initialize();

    private T Get<T>() => _application.ServiceProvider.GetRequiredService<T>();

    [Fact]
    public async Task Units_are_listed_oldest_first_and_move_their_face_binding()
    {
        var faces = Get<IRepository<FaceClient, Guid>>();
        var oldFace = await faces.InsertAsync(new());
        var newFace = await faces.InsertAsync(new());
        var units = Get<ITowerCraneClientAppService>();
        var unit = await units.CreateAsync(new() { DeviceNo = "TC-1", FaceClientId = oldFace.Id });
        await units.CreateAsync(new() { DeviceNo = "TC-2" });
        await units.UpdateAsync(unit.Id, new() { DeviceNo = "TC-9", FaceClientId = newFace.Id });
        Assert.Equal(["TC-9", "TC-2"], (await units.GetListAsync(new())).Items.Select(x => x.DeviceNo));
        // Reads the inserted instances without reloading them, so the assertion relies on the
        // rebinding having updated those same tracked objects.
        Assert.Equal([(null, null), ("TowerCrane", unit.Id)], new[] { oldFace, newFace }.Select(x => (x.BindType, x.BindId)));
        // Clearing the principal removes every Permission claim, so any call that checks a
        // non-empty policy name throws.
        Thread.CurrentPrincipal = null;
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => units.DeleteAsync(unit.Id));
    }

    [Fact]
    public async Task A_unit_lists_and_closes_its_alarms_lists_its_work_records_and_shows_the_cached_crane_pose()
    {
        var unit = (await Get<ITowerCraneClientAppService>().CreateAsync(new() { DeviceNo = "TC-1" })).Id;
        foreach (var (deviceNo, status) in new[] { ("TC-1", 1), ("TC-1", 2), ("TC-2", 1) })
        {
            await Get<ITowerCraneRecordRepository>().InsertAsync(new() { DeviceNo = deviceNo, Status = status });
            await Get<ITowerCraneWorkRecordRepository>().InsertAsync(new() { DeviceNo = deviceNo });
        }
        var records = Get<ITowerCraneRecordAppService>();
        var alarm = Assert.Single((await records.GetListAsync(new() { ClientId = unit, OnlyAlarm = true })).Items);
        var toolbar = Get<IMessageNumberAppServiceContributor>();
        var info = await toolbar.GetInfoAsync();
        Assert.Equal(("TowerCrane", "Tower crane", 1), (info.Key, info.Name, info.Count));
        await records.CloaseAsync(alarm.Id, new() { IsClosed = true });
        Assert.Equal(0, (await toolbar.GetInfoAsync()).Count);
        Assert.Equal(2, (await Get<ITowerCraneWorkRecordAppService>().GetListAsync(new() { ClientId = unit })).TotalCount);
        // Before the cache holds an entry for TC-1, the service answers 55. After SetAsync stores
        // a pose under that device number, it answers the cached 3.
        Assert.Equal(55, (await records.GetCurrendAsync("TC-1")).ForearmLength);
        await Get<IDistributedCache<TowerCraneRecord>>().SetAsync("TC-1", new() { ForearmLength = 3 });
        Assert.Equal(3, (await records.GetCurrendAsync("TC-1")).ForearmLength);
        Thread.CurrentPrincipal = null;
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => records.GetCurrendAsync("TC-1"));
    }
}

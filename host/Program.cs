// Boots the ABP host and runs one application-service method named on the command line, printing
// its result as JSON. args[0] picks the service type by simple name in the TowerCrane application
// assembly, args[1] picks the method, and later arguments are the JSON for its parameters in
// order. Any failure prints its message to stderr and returns 1.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
using var application = AbpApplicationFactory.Create<IcsHostModule>();
application.Initialize();
try
{
    var service = application.ServiceProvider.GetRequiredService(typeof(TowerCraneApplicationModule).Assembly.GetTypes().Single(t => t.Name == args[0]));
    var method = service.GetType().GetMethod(args[1]);
    AbpAuthorizationException.Check(method.GetCustomAttribute<AuthorizeAttribute>()?.Policy);
    var task = (Task)method.Invoke(service, method.GetParameters().Select((p, i) => JsonSerializer.Deserialize(args[i + 2], p.ParameterType, JsonSerializerOptions.Web)).ToArray());
    await task;
    Console.WriteLine(JsonSerializer.Serialize(task.GetType().GetProperty("Result").GetValue(task), JsonSerializerOptions.Web));
    return 0;
}
catch (Exception exception)
{
    Console.Error.WriteLine(exception.Message);
    return 1;
}

[DependsOn(typeof(TowerCraneApplicationModule), typeof(IcsEntityFrameworkCoreModule))]
public class IcsHostModule : AbpModule
{
    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        // Each comma-separated entry of the Permissions setting becomes one Permission claim, so
        // "A,B" gives two. The setting must exist, or Split is called on null.
        var permissions = context.ServiceProvider.GetRequiredService<IConfiguration>()["Permissions"].Split(',');
        Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(permissions.Select(x => new Claim("Permission", x))));
    }
}

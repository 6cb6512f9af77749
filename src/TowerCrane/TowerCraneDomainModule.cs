/*
 * Adds .NET localization services; the contracts module registers nothing.
 */
namespace Zalvotia.Ics.TowerCrane;

public class TowerCraneDomainModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context) => context.Services.AddLocalization();
}

public class TowerCraneApplicationContractsModule : AbpModule;

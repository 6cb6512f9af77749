/*
 * Registers the application layer with its module dependencies and turns on AutoMapper for the
 * profiles in this assembly.
 */
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using Zalvotia.Ics.Face;
using Zalvotia.Ics.MessageNumber;
using Microsoft.Extensions.DependencyInjection;
namespace Zalvotia.Ics.TowerCrane;

[DependsOn(typeof(TowerCraneDomainModule), typeof(TowerCraneApplicationContractsModule), typeof(AbpDddApplicationModule), typeof(AbpAutoMapperModule))]
[DependsOn(typeof(FaceApplicationContractsModule))]
[DependsOn(typeof(MessageNumberDomainSharedModule))]
public class TowerCraneApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<TowerCraneApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate set to true, the mapping profiles are validated, so a map with an
            // unmapped member raises an error instead of silently leaving it empty.
            options.AddMaps<TowerCraneApplicationModule>(validate: true);
        });
    }
}

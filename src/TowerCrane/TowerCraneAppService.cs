/*
 * Base for tower crane application services, making them use TowerCraneResource for text and this
 * module's object mapping.
 */
using Volo.Abp.Application.Services;
using Zalvotia.Ics.TowerCrane.Localization;

namespace Zalvotia.Ics.TowerCrane;

/* Inherit your application services from this class.
 */
public abstract class TowerCraneAppService : ApplicationService
{
    protected TowerCraneAppService()
    {
        LocalizationResource = typeof(TowerCraneResource);
        ObjectMapperContext = typeof(TowerCraneApplicationModule);
    }
}

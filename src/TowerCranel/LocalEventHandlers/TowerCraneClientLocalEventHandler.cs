/*
 * On each change event for a TowerCraneClient, binds the client's FaceClientId to that crane
 * through the face client service. It is registered as a transient handler on the local event bus.
 */
using System.Threading.Tasks;
using Zalvotia.Ics.Face.Clients;
using Zalvotia.Ics.TowerCrane.Clients;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;

namespace Zalvotia.Ics.TowerCranel.LocalEventHandlers;
/// <summary>
/// 塔吊订阅人脸客户端绑定事件
/// </summary>
public class TowerCraneClientLocalEventHandler : ILocalEventHandler<EntityChangedEventData<TowerCraneClient>>, ITransientDependency
{
    private readonly IFaceClientAppService _faceClientService;

    public TowerCraneClientLocalEventHandler(IFaceClientAppService faceClientService)
    {
        _faceClientService = faceClientService;
    }

    public async Task HandleEventAsync(EntityChangedEventData<TowerCraneClient> eventData)
    {
        var entity = eventData.Entity;
        // The string "TowerCrane" and the crane's own Id are passed to the face service as the
        // bind target.
        await _faceClientService.BindAsync(entity.FaceClientId, "TowerCrane", entity.Id);
    }
}

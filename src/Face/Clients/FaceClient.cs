/*
 * Stores one binding per face client and moves a binding so that, afterwards, only the named
 * client holds that type and id.
 */
namespace Zalvotia.Ics.Face.Clients;

public class FaceClient : Entity<Guid>
{
    public string BindType { get; set; }
    public Guid? BindId { get; set; }
}

public interface IFaceClientAppService
{
    Task BindAsync(Guid? faceClientId, string bindType, Guid bindId);
}

public class FaceClientAppService(IRepository<FaceClient, Guid> repository) : ApplicationService, IFaceClientAppService
{
    public virtual async Task BindAsync(Guid? faceClientId, string bindType, Guid bindId)
    {
        if (faceClientId.HasValue)
        {
            // Only checks that the named client exists. A missing one throws before anything
            // changes.
            await repository.GetAsync(faceClientId.Value);
        }
        var query = await repository.GetQueryableAsync();
        // Example: if A is bound to (TowerCrane, u1), BindAsync(B, "TowerCrane", u1) clears A and
        // binds B. With a null id, no row matches Id, so the call only clears the existing
        // holders.
        foreach (var faceClient in await repository.AsyncExecuter.ToArrayAsync(query.Where(x => x.Id == faceClientId || x.BindType == bindType && x.BindId == bindId)))
        {
            var named = faceClient.Id == faceClientId;
            faceClient.BindType = named ? bindType : null;
            faceClient.BindId = named ? bindId : null;
            await repository.UpdateAsync(faceClient);
        }
    }
}

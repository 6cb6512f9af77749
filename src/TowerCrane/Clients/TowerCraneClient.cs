/*
 * Defines the unit entity, which records its creation time. Alongside it are a repository that
 * looks up a unit's device numbers by id and a CRUD service with an extra unpaged full list.
 */
namespace Zalvotia.Ics.TowerCrane.Clients;

public class TowerCraneClient : CreationAuditedEntity<Guid>
{
    public string DeviceNo { get; set; }
    public Guid? FaceClientId { get; set; }
}

public interface ITowerCraneClientRepository : IRepository<TowerCraneClient, Guid>
{
    Task<string[]> GetDeviceNoArrayAsync(Guid clientId);
}

public interface ITowerCraneClientAppService : ICrudAppService<TowerCraneClientDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateTowerCraneClientDto>
{
    Task<ListResultDto<TowerCraneClientDto>> GetAllListAsync();
}

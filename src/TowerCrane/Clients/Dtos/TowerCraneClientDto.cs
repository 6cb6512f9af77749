/*
 * Output and input shapes for a tower crane unit: its device number and optional face client id.
 */
namespace Zalvotia.Ics.TowerCrane.Clients.Dtos;

public class TowerCraneClientDto : EntityDto<Guid>
{
    public string DeviceNo { get; set; }
    public Guid? FaceClientId { get; set; }
}

public class CreateUpdateTowerCraneClientDto
{
    public string DeviceNo { get; set; }
    public Guid? FaceClientId { get; set; }
}

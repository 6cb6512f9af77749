/*
 * Shapes for reading tower crane records, filtering their lists and closing them. Both filter
 * types add a client id on top of paging that starts at SkipCount 0 with MaxResultCount 10. The
 * record filter also adds alarm, status and time-range criteria.
 */
namespace Zalvotia.Ics.TowerCrane.Records.Dtos;

public class TowerCraneRecordDto : EntityDto<Guid>
{
    public bool IsClosed { get; set; }
    public double Weight { get; set; }
    public double Height { get; set; }
    public double Rotation { get; set; }
    public double ArmHeight { get; set; }
    public double ForearmLength { get; set; }
    public double Amplitude { get; set; }
}

public class CreateUpdateTowerCraneRecordDto;

public class TowerCraneRecordPagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
{
    public Guid ClientId { get; set; }
    public bool OnlyAlarm { get; set; }
    /// <summary>
    /// Starts at -1 rather than 0, so an unset AlarmReason differs from a reason of 0.
    /// </summary>
    public int AlarmReason { get; set; } = -1;
    public int Status { get; set; }
    public DateTime? StartTime { get; set; }
    public DateTime? EndTime { get; set; }
}

public class CloseTowerCraneRecordDto
{
    public bool IsClosed { get; set; }
    public DateTime? CloseTime { get; set; }
    public Guid? CloserId { get; set; }
    public string CloserName { get; set; }
    public string ProblemReason { get; set; }
    public string TreatmentMethod { get; set; }
    public string ProcessingResults { get; set; }
}

/// <summary>
/// Work record output carries only its Id.
/// </summary>
public class TowerCraneWorkRecordDto : EntityDto<Guid>;

public class CreateUpdateTowerCraneWorkRecordDto;

public class TowerCraneWorkRecordPagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
{
    public Guid ClientId { get; set; }
}

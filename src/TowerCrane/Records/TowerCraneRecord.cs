/*
 * Defines the alarm record, with its close details and crane pose readings, and the work record.
 * It also declares read-only repository and service contracts over both. The record service adds a
 * current-by-device lookup and a close operation.
 */
namespace Zalvotia.Ics.TowerCrane.Records;

/// <summary>
/// Derives from Entity, not CreationAuditedEntity, so inserting stamps no time. RecordTime stays at
/// its default unless the caller sets it.
/// </summary>
public class TowerCraneRecord : Entity<Guid>
{
    public string DeviceNo { get; set; }
    public int Status { get; set; }
    public int AlarmReason { get; set; }
    public DateTime RecordTime { get; set; }
    public bool IsClosed { get; set; }
    public DateTime? CloseTime { get; set; }
    public Guid? CloserId { get; set; }
    public string CloserName { get; set; }
    public string ProblemReason { get; set; }
    public string TreatmentMethod { get; set; }
    public string ProcessingResults { get; set; }
    public double Weight { get; set; }
    public double Height { get; set; }
    public double Rotation { get; set; }
    public double ArmHeight { get; set; }
    public double ForearmLength { get; set; }
    public double Amplitude { get; set; }
}

public class TowerCraneWorkRecord : Entity<Guid>
{
    public string DeviceNo { get; set; }
    /// <summary>
    /// ClientId is nullable, so a work record can exist without a client.
    /// </summary>
    public Guid? ClientId { get; set; }
    public DateTime ServerTime { get; set; }
}

public static class TowerCraneRecordStatus
{
    public const int RecordStatus = 1;
}

public class TowerCraneRecordEto;

public class TowerCraneWorkRecordEto;

public interface ITowerCraneRecordRepository : IRepository<TowerCraneRecord, Guid>;

public interface ITowerCraneWorkRecordRepository : IRepository<TowerCraneWorkRecord, Guid>;

/// <summary>
/// Offers no create or delete. Apart from reads, only CloaseAsync changes a record, using the close
/// details it is given.
/// </summary>
public interface ITowerCraneRecordAppService : IReadOnlyAppService<TowerCraneRecordDto, Guid, TowerCraneRecordPagedAndSortedResultRequestDto>
{
    Task<TowerCraneRecordDto> GetCurrendAsync(string deviceNo);
    Task<TowerCraneRecordDto> CloaseAsync(Guid id, CloseTowerCraneRecordDto input);
}

public interface ITowerCraneWorkRecordAppService : IReadOnlyAppService<TowerCraneWorkRecordDto, Guid, TowerCraneWorkRecordPagedAndSortedResultRequestDto>;

/*
 * Serves tower crane records read-only, limited to the devices that belong to one client, and adds
 * two extra operations. The first returns a device's latest reading from a distributed cache keyed
 * by device number. The second closes a record by copying handling details onto it and saving it.
 * Listing and get requests go through the base class, which calls CreateFilteredQueryAsync to
 * narrow the query before paging and sorting.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.MessageNumber;
using Zalvotia.Ics.TowerCrane.Clients;
using Zalvotia.Ics.TowerCrane.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.TowerCrane.Records
{
    public class TowerCraneRecordAppService : ReadOnlyAppService<TowerCraneRecord, TowerCraneRecordDto, Guid, TowerCraneRecordPagedAndSortedResultRequestDto>, ITowerCraneRecordAppService
    {
        /// <summary>
        /// Holds the latest record per device, keyed by device number, and is read only by
        /// GetCurrendAsync.
        /// </summary>
        private readonly IDistributedCache<TowerCraneRecord> _cache;
        /// <summary>
        /// The single-record get and the list use the same permission name, so one grant allows
        /// both.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "TowerCrane.TowerCraneRecord";
        protected override string GetListPolicyName { get; set; } = "TowerCrane.TowerCraneRecord";
        private readonly ITowerCraneRecordRepository _repository;
        private readonly ITowerCraneClientRepository _clientRepository;

        public TowerCraneRecordAppService(IDistributedCache<TowerCraneRecord> cache, ITowerCraneRecordRepository repository, ITowerCraneClientRepository clientRepository) : base(repository)
        {
            _repository = repository;
            _cache = cache;
            _clientRepository = clientRepository;
        }

        protected override async Task<IQueryable<TowerCraneRecord>> CreateFilteredQueryAsync(TowerCraneRecordPagedAndSortedResultRequestDto input)
        {
            // Only records whose DeviceNo is in this client's array pass, so a client with no
            // devices gets an empty list.
            var deviceNoArr = await _clientRepository.GetDeviceNoArrayAsync(input.ClientId);
            // Each WhereIf runs only when its test holds, so a negative AlarmReason or a zero
            // Status skips that filter. StartTime is inclusive and EndTime exclusive: with 08:00
            // to 09:00, a record at 08:00 is kept and one at 09:00 is dropped.
            return (await base
                .CreateFilteredQueryAsync(input))
                .Where(x => deviceNoArr.Contains(x.DeviceNo))
                .WhereIf(input.OnlyAlarm, x => x.Status == TowerCraneRecordStatus.RecordStatus)
                .WhereIf(input.AlarmReason >= 0, x => x.AlarmReason == input.AlarmReason)
                .WhereIf(input.Status > 0, x => x.Status == input.Status)
                .WhereIf(input.StartTime.HasValue, x => x.RecordTime >= input.StartTime)
                .WhereIf(input.EndTime.HasValue, x => x.RecordTime < input.EndTime);
        }

        public async Task<TowerCraneRecordDto> GetCurrendAsync(string deviceNo)
        {
            // The check is made by hand because this method is not one of the base class's get
            // calls.
            await CheckGetPolicyAsync();
            // The tenant is cleared to null while the cache is read, so the lookup does not depend
            // on the caller's tenant.
            using (CurrentTenant.Change(null))
            {
                var record = await _cache.GetAsync(deviceNo);
                if (record == null)
                {
                    // When nothing is cached for the device, a DTO with these fixed values is
                    // returned instead of null.
                    return new TowerCraneRecordDto()
                    {
                        Weight = 1,
                        Height = 0,
                        Rotation = 0,
                        ArmHeight = 24,
                        ForearmLength = 55,
                        Amplitude = 6
                    };
                }
                return await MapToGetOutputDtoAsync(record);
            }
        }

        /// <summary>
        /// Closing needs its own permission, separate from the read permission above.
        /// </summary>
        [Authorize("TowerCrane.TowerCraneRecord.Close")]
        public async Task<TowerCraneRecordDto> CloaseAsync(Guid id, CloseTowerCraneRecordDto input)
        {
            // The repository's GetAsync throws when no record has this id, so nothing after it
            // runs for an unknown id.
            var entity = await _repository.GetAsync(id);
            entity.IsClosed = input.IsClosed;
            entity.CloseTime = input.CloseTime;
            entity.CloserId = input.CloserId;
            entity.CloserName = input.CloserName;
            entity.ProblemReason = input.ProblemReason;
            entity.TreatmentMethod = input.TreatmentMethod;
            entity.ProcessingResults = input.ProcessingResults;
            // The returned DTO is mapped from the entity that UpdateAsync gives back.
            entity = await _repository.UpdateAsync(entity);
            return await MapToGetOutputDtoAsync(entity);
        }
    }
}

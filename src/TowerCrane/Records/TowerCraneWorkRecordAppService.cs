/*
 * Serves read-only access to tower crane work records, limited to the devices tied to the client
 * chosen in the request. Single and list reads share one permission policy.
 */
using System;


using System.Linq;
using System.Linq.Dynamic.Core;

using System.Threading.Tasks;


using Microsoft.AspNetCore.Authorization;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.TowerCrane.Records.Dtos;
using Zalvotia.Ics.TowerCrane.Clients;

namespace Zalvotia.Ics.TowerCrane.Records;

public class TowerCraneWorkRecordAppService : ReadOnlyAppService<TowerCraneWorkRecord, TowerCraneWorkRecordDto, Guid, TowerCraneWorkRecordPagedAndSortedResultRequestDto>, ITowerCraneWorkRecordAppService
{
    private readonly ITowerCraneWorkRecordRepository _repository;
    private readonly ITowerCraneClientRepository _clientRepository;

    protected override string GetPolicyName { get; set; } = "TowerCrane.TowerCraneWorkRecord";
    protected override string GetListPolicyName { get; set; } = "TowerCrane.TowerCraneWorkRecord";

    public TowerCraneWorkRecordAppService(ITowerCraneWorkRecordRepository repository, ITowerCraneClientRepository clientRepository)
        : base(repository)
    {
        _repository = repository;
        _clientRepository = clientRepository;
    }

    /// <summary>
    /// The base paging and sorting run on the query returned here, so the device filter also
    /// narrows the total count.
    /// </summary>
    protected override async Task<IQueryable<TowerCraneWorkRecord>> CreateFilteredQueryAsync(TowerCraneWorkRecordPagedAndSortedResultRequestDto input)
    {
        // The client's device numbers are fetched up front as an array so Contains becomes a
        // set-membership test in the query.
        var deviceNoArr = await _clientRepository.GetDeviceNoArrayAsync(input.ClientId);

        return (await base.CreateFilteredQueryAsync(input)).Where(x => deviceNoArr.Contains(x.DeviceNo));
    }
}

/*
 * Reports how many tower crane records are waiting for attention, for display as a message count
 * under the localized TowerCrane menu entry. A record is counted only if its device belongs to a
 * registered client, its status equals RecordStatus, and it is not closed.
 */
using Volo.Abp.DependencyInjection;
using Zalvotia.Ics.MessageNumber.Toolbars;
using Microsoft.Extensions.Localization;

using System.Linq;

using System.Threading.Tasks;
using Zalvotia.Ics.TowerCrane.Records;
using Zalvotia.Ics.TowerCrane.Localization;
using Zalvotia.Ics.TowerCrane.Clients;

namespace Zalvotia.Ics.TowerCrane.MessageNumber;

public class TowerCraneMessageNumberAppServiceContributor : IMessageNumberAppServiceContributor, ITransientDependency
{
    private readonly IStringLocalizer<TowerCraneResource> L;
    private readonly ITowerCraneRecordRepository _repository;
    private readonly ITowerCraneClientRepository _clientRepository;


    public TowerCraneMessageNumberAppServiceContributor(IStringLocalizer<TowerCraneResource> localizer, ITowerCraneRecordRepository repository, ITowerCraneClientRepository clientRepository)
    {
        L = localizer;
        _repository = repository;
        _clientRepository = clientRepository;
    }

    public virtual async Task<MessageNumberInfo> GetInfoAsync()
    {

        var query = await _clientRepository.GetQueryableAsync();

        // Device numbers are materialised into an array first so the later Contains can be
        // translated into an IN list in the record query; with no clients the array is empty and
        // the count is zero.
        var deviceNoArr = await _clientRepository.AsyncExecuter.ToArrayAsync(query.Select(x => x.DeviceNo));


        MessageNumberInfo info = new MessageNumberInfo();
        info.Key = "TowerCrane";
        info.Name = L["Menu:TowerCrane"];

        var recordQuery = await _repository.GetQueryableAsync();


        // All three conditions must hold. For example, an open record in RecordStatus from an
        // unregistered device is not counted.
        info.Count = await _repository.AsyncExecuter.CountAsync(recordQuery.Where(x => deviceNoArr.Contains(x.DeviceNo) && x.Status == TowerCraneRecordStatus.RecordStatus && !x.IsClosed));
        return info;
    }
}

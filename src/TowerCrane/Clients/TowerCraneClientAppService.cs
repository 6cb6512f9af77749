/*
 * Exposes create, read, update and delete for tower crane client records through the ABP
 * CrudAppService base, which handles mapping, paging and permission checks using the policy names
 * set here. Callers get either a paged, sorted list through the inherited methods or the full
 * unpaged list through GetAllListAsync.
 */
using System;

using System.Linq;
using System.Linq.Dynamic.Core;

using System.Threading.Tasks;

using Microsoft.AspNetCore.Authorization;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.TowerCrane.Clients.Dtos;

namespace Zalvotia.Ics.TowerCrane.Clients;

public class TowerCraneClientAppService : CrudAppService<TowerCraneClient, TowerCraneClientDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateTowerCraneClientDto, CreateUpdateTowerCraneClientDto>, ITowerCraneClientAppService
{
    private readonly ITowerCraneClientRepository _repository;

    protected override string CreatePolicyName { get; set; } = "TowerCrane.TowerCraneClient.Create";
    protected override string UpdatePolicyName { get; set; } = "TowerCrane.TowerCraneClient.Update";
    protected override string DeletePolicyName { get; set; } = "TowerCrane.TowerCraneClient.Delete";

    public TowerCraneClientAppService(ITowerCraneClientRepository repository)
        : base(repository)
    {
        _repository = repository;
    }

    /// <summary>
    /// ABP calls this when the request gives no sort expression; the final OrderBy becomes the
    /// primary order, so clients come back oldest first by CreationTime.
    /// </summary>
    protected override IQueryable<TowerCraneClient> ApplyDefaultSorting(IQueryable<TowerCraneClient> query)
    {
        return base.ApplyDefaultSorting(query).OrderBy(x => x.CreationTime);
    }

    /// <summary>
    /// Reads every client with no paging or filtering and maps the whole set in one call.
    /// </summary>
    public virtual async Task<ListResultDto<TowerCraneClientDto>> GetAllListAsync()
    {
        var list = await _repository.GetListAsync();
        return new ListResultDto<TowerCraneClientDto>(await MapToGetListOutputDtosAsync(list));
    }
}

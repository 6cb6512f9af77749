/*
 * Sets up AutoMapper maps between tower crane clients, records and work records and their DTOs and
 * event objects (Etos).
 */
using System;
using AutoMapper;
using Zalvotia.Ics.TowerCrane.Clients;
using Zalvotia.Ics.TowerCrane.Clients.Dtos;
using Zalvotia.Ics.TowerCrane.Records;
using Zalvotia.Ics.TowerCrane.Records.Dtos;

namespace Zalvotia.Ics.TowerCrane;

public class TowerCraneApplicationAutoMapperProfile : Profile
{
    public TowerCraneApplicationAutoMapperProfile()
    {
        CreateMap<TowerCraneClient, TowerCraneClientDto>();
        // MemberList.Source makes validation require every member of the input DTO to map onto the
        // entity.
        CreateMap<CreateUpdateTowerCraneClientDto, TowerCraneClient>(MemberList.Source);


        CreateMap<TowerCraneRecord, TowerCraneRecordDto>();
        CreateMap<CreateUpdateTowerCraneRecordDto, TowerCraneRecord>(MemberList.Source);
        CreateMap<TowerCraneRecord, TowerCraneRecordEto>();

        CreateMap<TowerCraneWorkRecord, TowerCraneWorkRecordDto>();
        // ClientId is never copied from the input, and ServerTime is set to the local time at the
        // moment of mapping.
        CreateMap<CreateUpdateTowerCraneWorkRecordDto, TowerCraneWorkRecord>(MemberList.Source)
            .ForMember(x => x.ClientId, ops => ops.Ignore())
            .ForMember(x => x.ServerTime, ops => ops.MapFrom((s, d) => DateTime.Now));
        CreateMap<TowerCraneWorkRecord, TowerCraneWorkRecordEto>();
    }
}

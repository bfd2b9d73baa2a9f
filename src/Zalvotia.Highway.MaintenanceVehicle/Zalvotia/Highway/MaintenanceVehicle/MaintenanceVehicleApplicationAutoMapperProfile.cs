/*
 * Declares the AutoMapper maps between entities, their output DTOs, the create and update inputs
 * and the record event type. The application module registers these maps with validation on.
 * Output maps must therefore account for every destination member. Input maps use
 * MemberList.Source, so each input member must have a destination instead.
 */
using AutoMapper;
using Zalvotia.Highway.MaintenanceVehicle.Records;
using Zalvotia.Highway.MaintenanceVehicle.Records.Dtos;
using Zalvotia.Highway.MaintenanceVehicle.Notices;
using Zalvotia.Highway.MaintenanceVehicle.Notices.Dtos;
using Zalvotia.Highway.MaintenanceVehicle.Teams;
using Zalvotia.Highway.MaintenanceVehicle.Teams.Dtos;
using System;

namespace Zalvotia.Highway.MaintenanceVehicle;

public class MaintenanceVehicleApplicationAutoMapperProfile : Profile
{
    public MaintenanceVehicleApplicationAutoMapperProfile()
    {
        CreateMap<HmvTeam, HmvTeamDto>();
        CreateMap<CreateUpdateHmvTeamDto, HmvTeam>(MemberList.Source);
        // TeamName is left empty here; HmvTeamVehicleAppService fills it after mapping by looking
        // up the team.
        CreateMap<HmvTeamVehicle, HmvTeamVehicleDto>().ForMember(x => x.TeamName, options => options.Ignore());
        CreateMap<CreateUpdateHmvTeamVehicleDto, HmvTeamVehicle>(MemberList.Source);

        CreateMap<HmvRecord, HmvRecordDto>();
        // ServerTime is stamped from the local clock when the map runs. The stored record and the
        // event are mapped in separate calls, so each gets its own reading, and the two can differ
        // slightly.
        CreateMap<CreateUpdateHmvRecordDto, HmvRecord>(MemberList.Source).ForMember(x => x.ServerTime, options => options.MapFrom((src, dest) => DateTime.Now));
        CreateMap<CreateUpdateHmvRecordDto, HmvRecordEto>(MemberList.Source).ForMember(x => x.ServerTime, options => options.MapFrom((src, dest) => DateTime.Now));
        CreateMap<HmvRecord, HmvRecordInfoDto>();

        // Vehicles is left unset by this map.
        CreateMap<HmvNotice, HmvNoticeDto>().ForMember(x => x.Vehicles, options => options.Ignore());
        // VehicleIds is exempt from source-member validation.
        CreateMap<CreateUpdateHmvNoticeDto, HmvNotice>(MemberList.Source).ForSourceMember(x => x.VehicleIds, options => options.DoNotValidate());
        CreateMap<HmvNoticeVehicle, HmvNoticeVehicleDto>();
        CreateMap<CreateUpdateHmvNoticeVehicleDto, HmvNoticeVehicle>(MemberList.Source);
    }
}

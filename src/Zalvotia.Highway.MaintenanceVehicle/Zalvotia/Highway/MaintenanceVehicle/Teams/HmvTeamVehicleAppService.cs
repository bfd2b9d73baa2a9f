/*
 * Provides CRUD over team vehicles through CrudAppService with the same permission pattern as
 * teams. It adds two things: list results get each vehicle's team name filled in, and a lookup by
 * device number runs with the tenant filter switched off.
 */
using Zalvotia.Highway.MaintenanceVehicle.Localization;
using Zalvotia.Highway.MaintenanceVehicle.Teams.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Volo.Abp.Data;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Highway.MaintenanceVehicle.Teams
{
    public class HmvTeamVehicleAppService : CrudAppService<HmvTeamVehicle, HmvTeamVehicleDto, Guid, Volo.Abp.Application.Dtos.PagedAndSortedResultRequestDto, CreateUpdateHmvTeamVehicleDto, CreateUpdateHmvTeamVehicleDto>, IHmvTeamVehicleAppService
    {
        private readonly IHmvTeamVehicleRepository _repository;
        private readonly IHmvTeamRepository _teamRepository;
        private readonly IDataFilter _dataFilter;
        protected override string GetPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeamVehicle";
        protected override string GetListPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeamVehicle";
        protected override string CreatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeamVehicle.Create";
        protected override string UpdatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeamVehicle.Update";
        protected override string DeletePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeamVehicle.Delete";
        public HmvTeamVehicleAppService(IHmvTeamVehicleRepository repository,IHmvTeamRepository teamRepository, IDataFilter dataFilter) : base(repository)
        {
            _repository = repository;
            _teamRepository = teamRepository;
            _dataFilter = dataFilter;
        }

        protected override async Task<List<HmvTeamVehicleDto>> MapToGetListOutputDtosAsync(List<HmvTeamVehicle> entities)
        {
            // All teams are loaded once per list call and matched in memory, instead of querying
            // once per vehicle.
            var teams=await _teamRepository.GetListAsync();
            var dtos = await base.MapToGetListOutputDtosAsync(entities);
            dtos.ForEach(dto =>
            {
                // A vehicle whose TeamId matches no loaded team keeps TeamName unset, because the
                // mapping profile ignores that member.
                var team = teams.FirstOrDefault(x => x.Id == dto.TeamId);
                if (team != null)
                {
                    dto.TeamName=team.Name;
                }
            });
            return dtos;
        }

        public async Task<HmvTeamVehicleDto> GetByDeviceNoAsync(string deviceNo)
        {
            // This custom method is checked by hand against the read permission.
            await CheckPolicyAsync(GetPolicyName);
            // Disabling the multi-tenant filter lets the lookup match a device in any tenant. The
            // using block restores the filter on exit, and mapping runs inside that scope.
            using (_dataFilter.Disable<IMultiTenant>())
            {
                // ABP's FindAsync yields null when no vehicle has this device number.
                var entity = await _repository.FindAsync(x => x.DeviceNo == deviceNo);
                return await MapToGetOutputDtoAsync(entity);
            }
        }
    }
}

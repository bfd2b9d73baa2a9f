/*
 * Exposes ABP's standard create, get, update, delete and paged list operations for teams. Each
 * operation is guarded by the permission named in the overridden policy properties. Get and list
 * share one read permission, while create, update and delete each require their own.
 */
using System;
using Zalvotia.Highway.MaintenanceVehicle.Localization;
using Zalvotia.Highway.MaintenanceVehicle.Teams.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Highway.MaintenanceVehicle.Teams
{
    public class HmvTeamAppService : CrudAppService<HmvTeam, HmvTeamDto, Guid, Volo.Abp.Application.Dtos.PagedAndSortedResultRequestDto, CreateUpdateHmvTeamDto, CreateUpdateHmvTeamDto>, IHmvTeamAppService
    {
        private readonly IHmvTeamRepository _repository;
        /// <summary>
        /// Permission checks look up these exact strings.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeam";
        protected override string GetListPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeam";
        protected override string CreatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeam.Create";
        protected override string UpdatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeam.Update";
        protected override string DeletePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvTeam.Delete";
        public HmvTeamAppService(IHmvTeamRepository repository) : base(repository)
        {
            _repository = repository;
        }
    }
}

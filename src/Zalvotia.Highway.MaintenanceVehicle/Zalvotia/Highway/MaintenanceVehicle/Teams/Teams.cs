/*
 * Defines teams and their vehicles, each vehicle tied to a team by TeamId and carrying a device
 * number and name, plus the repository and service contracts for both.
 */
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Highway.MaintenanceVehicle.Teams.Dtos;

namespace Zalvotia.Highway.MaintenanceVehicle.Teams;

public class HmvTeam : Entity<Guid>
{
    public string Name { get; set; }
}

public class HmvTeamVehicle : Entity<Guid>
{
    public Guid TeamId { get; set; }
    public string DeviceNo { get; set; }
    public string Name { get; set; }
}

public interface IHmvTeamRepository : IRepository<HmvTeam, Guid>;

public interface IHmvTeamVehicleRepository : IRepository<HmvTeamVehicle, Guid>;

public interface IHmvTeamAppService : IApplicationService;

public interface IHmvTeamVehicleAppService : IApplicationService
{
    /// <summary>
    /// Served as GET api/app/hmv-team-vehicle/by-device-no with deviceNo taken from the query
    /// string, which is how the tests call it.
    /// </summary>
    Task<HmvTeamVehicleDto> GetByDeviceNoAsync(string deviceNo);
}

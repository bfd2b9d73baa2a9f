/*
 * Team and vehicle shapes for the API; a vehicle belongs to a team through TeamId, and its output
 * also carries TeamName, which the vehicle entity does not store.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Highway.MaintenanceVehicle.Teams.Dtos;

public class HmvTeamDto : EntityDto<Guid>
{
    public string Name { get; set; }
}

public class CreateUpdateHmvTeamDto
{
    public string Name { get; set; }
}

public class HmvTeamVehicleDto : EntityDto<Guid>
{
    public Guid TeamId { get; set; }
    public string TeamName { get; set; }
    public string DeviceNo { get; set; }
    public string Name { get; set; }
}

public class CreateUpdateHmvTeamVehicleDto
{
    public Guid TeamId { get; set; }
    public string DeviceNo { get; set; }
    public string Name { get; set; }
}

/*
 * Position record shapes: the full record for output, device number and coordinates for input (the
 * caller cannot supply the server time), a coordinate-and-time point for track results, and a
 * request naming a vehicle and a time window.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Highway.MaintenanceVehicle.Records.Dtos;

public class HmvRecordDto : EntityDto<Guid>
{
    public string DeviceNo { get; set; }
    public double Longitude { get; set; }
    public double Latitude { get; set; }
    public DateTime ServerTime { get; set; }
}

public class CreateUpdateHmvRecordDto
{
    public string DeviceNo { get; set; }
    public double Longitude { get; set; }
    public double Latitude { get; set; }
}

public class HmvRecordInfoDto
{
    public double Longitude { get; set; }
    public double Latitude { get; set; }
    public DateTime ServerTime { get; set; }
}

public class HmvRecordRequestDto
{
    public Guid VehicleId { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
}

/*
 * Defines a timestamped position record per device number, an Id-less class with the same fields,
 * a repository query for one device over a time window, and the service contract that lists
 * current positions, returns a vehicle's track and stores new points.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Highway.MaintenanceVehicle.Records.Dtos;

namespace Zalvotia.Highway.MaintenanceVehicle.Records;

public class HmvRecord : Entity<Guid>
{
    public string DeviceNo { get; set; }
    public double Longitude { get; set; }
    public double Latitude { get; set; }
    public DateTime ServerTime { get; set; }
}

public class HmvRecordEto
{
    public string DeviceNo { get; set; }
    public double Longitude { get; set; }
    public double Latitude { get; set; }
    public DateTime ServerTime { get; set; }
}

public interface IHmvRecordRepository : IRepository<HmvRecord, Guid>
{
    Task<List<HmvRecord>> GetListAsync(string deviceNo, DateTime startTime, DateTime endTime);
}

public interface IHmvRecordAppService : IApplicationService
{
    /// <summary>
    /// The tests expect one record per device here, the latest: after D1 at longitude 1 then 2 and
    /// D2 at 3, it yields 2 and 3.
    /// </summary>
    Task<ListResultDto<HmvRecordDto>> GetCurrentListAsync();
    Task<ListResultDto<HmvRecordInfoDto>> GetListAsync(HmvRecordRequestDto input);
    Task<HmvRecordDto> CreateAsync(CreateUpdateHmvRecordDto input);
}

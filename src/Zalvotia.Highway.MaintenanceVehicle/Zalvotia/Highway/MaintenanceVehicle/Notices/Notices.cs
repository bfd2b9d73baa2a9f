/*
 * Defines the notice entity, the link class holding one vehicle's read flag and time for a notice,
 * a flat notice copy listing target device numbers, and the repository and service interfaces that
 * the EF Core repositories and conventional controllers bind to.
 */
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Highway.MaintenanceVehicle.Notices;

public class HmvNotice : Entity<Guid>
{
    public string Title { get; set; }
    public string Content { get; set; }
    /// <summary>
    /// Set to local time when the object is built; EF Core assigns stored values after
    /// construction, so loaded notices keep their saved time.
    /// </summary>
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class HmvNoticeVehicle
{
    public Guid NoticeId { get; set; }
    public Guid VehicleId { get; set; }
    public bool IsRead { get; set; }
    public DateTime RealTime { get; set; }
}

public class HmvNoticeEto
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public DateTime CreationTime { get; set; }
    public string[] DeviceNos { get; set; }
}

public interface IHmvNoticeRepository : IRepository<HmvNotice, Guid>;

public interface IHmvNoticeVehicleRepository : IRepository<HmvNoticeVehicle>;

public interface IHmvNoticeAppService : IApplicationService;

public interface IHmvNoticeVehicleAppService : IApplicationService;

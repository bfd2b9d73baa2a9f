/*
 * Maps five entity types to EF Core tables and gives each a repository built on the generic EF
 * Core repository, which other code reaches through the matching repository interface. Every
 * repository takes the same context type, so repositories resolved in one DI scope share that
 * scope's context instance and its tracked changes.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zalvotia.Highway.MaintenanceVehicle.Notices;
using Zalvotia.Highway.MaintenanceVehicle.Records;
using Zalvotia.Highway.MaintenanceVehicle.Teams;

namespace Zalvotia.Highway.MaintenanceVehicle.EntityFrameworkCore;

public class MaintenanceVehicleDbContext(DbContextOptions<MaintenanceVehicleDbContext> options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder builder)
    {
        builder.Entity<HmvTeam>();
        builder.Entity<HmvTeamVehicle>();
        builder.Entity<HmvRecord>();
        builder.Entity<HmvNotice>();
        // The link row has no Id, so it gets a composite key of notice and vehicle; without a key
        // EF Core rejects the model, and with this one a vehicle appears at most once per notice.
        builder.Entity<HmvNoticeVehicle>().HasKey(x => new { x.NoticeId, x.VehicleId });
    }
}

public class HmvTeamRepository(MaintenanceVehicleDbContext dbContext) : EfCoreRepository<MaintenanceVehicleDbContext, HmvTeam, Guid>(dbContext), IHmvTeamRepository;

public class HmvTeamVehicleRepository(MaintenanceVehicleDbContext dbContext) : EfCoreRepository<MaintenanceVehicleDbContext, HmvTeamVehicle, Guid>(dbContext), IHmvTeamVehicleRepository;

public class HmvNoticeRepository(MaintenanceVehicleDbContext dbContext) : EfCoreRepository<MaintenanceVehicleDbContext, HmvNotice, Guid>(dbContext), IHmvNoticeRepository;

/// <summary>
/// Built with no key type, because the composite key has no single Id; reads and deletes go through
/// predicates instead of an id.
/// </summary>
public class HmvNoticeVehicleRepository(MaintenanceVehicleDbContext dbContext) : EfCoreRepository<MaintenanceVehicleDbContext, HmvNoticeVehicle>(dbContext), IHmvNoticeVehicleRepository;

public class HmvRecordRepository(MaintenanceVehicleDbContext dbContext) : EfCoreRepository<MaintenanceVehicleDbContext, HmvRecord, Guid>(dbContext), IHmvRecordRepository
{
    /// <summary>
    /// Both ends of the window are inclusive and results run oldest first; e.g. a window of 08:00
    /// to 09:00 keeps a record stamped exactly 09:00, and a device with nothing in range gives an
    /// empty list.
    /// </summary>
    public Task<List<HmvRecord>> GetListAsync(string deviceNo, DateTime startTime, DateTime endTime)
        => AsyncExecuter.ToListAsync(this.Where(x => x.DeviceNo == deviceNo && x.ServerTime >= startTime && x.ServerTime <= endTime).OrderBy(x => x.ServerTime));
}

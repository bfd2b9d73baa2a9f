/*
 * Provides create, read, update, delete and paged listing for records linking a notice to a
 * vehicle, keyed by the pair of notice id and vehicle id. The ABP base class drives each operation
 * and calls the overrides here to find or delete one record by both key parts, and to order list
 * results.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Zalvotia.Highway.MaintenanceVehicle.Notices;
using Zalvotia.Highway.MaintenanceVehicle.Notices.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Highway.MaintenanceVehicle.Notices;

public class HmvNoticeVehicleAppService
    : AbstractKeyCrudAppService<
        HmvNoticeVehicle,
        HmvNoticeVehicleDto,
        HmvNoticeVehicleKey,
        PagedAndSortedResultRequestDto,
        CreateUpdateHmvNoticeVehicleDto,
        CreateUpdateHmvNoticeVehicleDto>,
    IHmvNoticeVehicleAppService
{
    private readonly IHmvNoticeVehicleRepository _repository;

    /// <summary>
    /// Reading a single record and listing share one policy, while create, update and delete each
    /// require their own.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNoticeVehicle";
    protected override string GetListPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNoticeVehicle";
    protected override string CreatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNoticeVehicle.Create";
    protected override string UpdatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNoticeVehicle.Update";
    protected override string DeletePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNoticeVehicle.Delete";

    public HmvNoticeVehicleAppService(IHmvNoticeVehicleRepository repository)
        : base(repository)
    {
        _repository = repository;
    }

    /// <summary>
    /// Both key parts must match, so links from the same notice to other vehicles stay.
    /// </summary>
    protected override Task DeleteByIdAsync(HmvNoticeVehicleKey id)
        => _repository.DeleteAsync(e => e.NoticeId == id.NoticeId && e.VehicleId == id.VehicleId);

    /// <summary>
    /// Gives null when no record has both key parts.
    /// </summary>
    protected override async Task<HmvNoticeVehicle> GetEntityByIdAsync(HmvNoticeVehicleKey id)
        => await AsyncExecuter.FirstOrDefaultAsync(
            _repository.Where(e => e.NoticeId == id.NoticeId && e.VehicleId == id.VehicleId));

    /// <summary>
    /// Used when the list request names no sort order. Records sharing a notice id have no set
    /// order among themselves.
    /// </summary>
    protected override IQueryable<HmvNoticeVehicle> ApplyDefaultSorting(IQueryable<HmvNoticeVehicle> query)
        => query.OrderBy(e => e.NoticeId);
}

/*
 * Carries notices across the API: output pairs a notice with each target vehicle's device number,
 * name, read flag and time, input takes title, content and target vehicle ids, and the link DTOs
 * move one notice-vehicle read flag with its time.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Highway.MaintenanceVehicle.Notices.Dtos;

public class HmvNoticeDto : EntityDto<Guid>
{
    public string Title { get; set; }
    public string Content { get; set; }
    public DateTime CreationTime { get; set; }
    public List<HmvNoticeVehicleStateDto> Vehicles { get; set; }
}

public class CreateUpdateHmvNoticeDto
{
    public string Title { get; set; }
    public string Content { get; set; }
    public Guid[] VehicleIds { get; set; }
}

public class CreateUpdateHmvNoticeVehicleDto
{
    public Guid NoticeId { get; set; }
    public Guid VehicleId { get; set; }
    public bool IsRead { get; set; }
    public DateTime RealTime { get; set; }
}

public class HmvNoticeVehicleDto : CreateUpdateHmvNoticeVehicleDto;

public class HmvNoticeVehicleStateDto
{
    public string DeviceNo { get; set; }
    public string Name { get; set; }
    public bool IsRead { get; set; }
    public DateTime RealTime { get; set; }
}

public class HmvNoticePagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto;

/// <summary>
/// Its two properties match the link table's composite key; when passed as an id parameter, the
/// route convention expands them into /{NoticeId}/{VehicleId}, the path the tests use to mark a
/// notice read.
/// </summary>
public class HmvNoticeVehicleKey
{
    public Guid NoticeId { get; set; }
    public Guid VehicleId { get; set; }
}

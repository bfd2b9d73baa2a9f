using Zalvotia.Highway.MaintenanceVehicle.Notices.Dtos;
using Zalvotia.Highway.MaintenanceVehicle.Teams;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus.Distributed;

namespace Zalvotia.Highway.MaintenanceVehicle.Notices
{
    public class HmvNoticeAppService :
        CrudAppService<
            HmvNotice, 
            HmvNoticeDto, 
            Guid, 
            HmvNoticePagedAndSortedResultRequestDto, 
            CreateUpdateHmvNoticeDto, 
            CreateUpdateHmvNoticeDto>,
        IHmvNoticeAppService
    {

        private readonly IHmvNoticeRepository _repository;
        private readonly IHmvNoticeVehicleRepository _noticeVehicleRepository;
        private readonly IHmvTeamVehicleRepository _vehicleRepository;
        private readonly IDistributedEventBus _distributedEventBus;
        protected override string GetPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNotice";
        protected override string GetListPolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNotice";
        protected override string CreatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNotice.Create";
        protected override string UpdatePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNotice.Update";
        protected override string DeletePolicyName { get; set; } = "Zalvotia.Hightway.MaintenanceVehicle.HmvNotice.Delete";


        public HmvNoticeAppService(IHmvNoticeRepository repository, IHmvNoticeVehicleRepository noticeVehicleRepository, IHmvTeamVehicleRepository vehicleRepository, IDistributedEventBus distributedEventBus)
            :base(repository)
        {
            _repository = repository;
            _noticeVehicleRepository = noticeVehicleRepository;
            _vehicleRepository = vehicleRepository;
            _distributedEventBus = distributedEventBus;

        }

        /// <summary>
        /// Creates a notice only when at least one vehicle id is given, then links it to each
        /// matching vehicle and announces it on the distributed event bus.
        /// </summary>
        public async override Task<HmvNoticeDto> CreateAsync(CreateUpdateHmvNoticeDto input)
        {
            if (input.VehicleIds != null && input.VehicleIds.Length >= 1)
            {

                // The notice is saved first because its generated Id is needed as NoticeId on
                // every link row.
                var dto = await base.CreateAsync(input);

                // Ids with no matching vehicle are dropped without error, and a duplicated id
                // still yields one link, since each vehicle row is matched once.
                var vehicles = await _vehicleRepository.AsyncExecuter.ToListAsync(_vehicleRepository.Where(x => input.VehicleIds.Contains(x.Id)));
                List<HmvNoticeVehicle> noticeVehicles = new List<HmvNoticeVehicle>();
                foreach (var vehicle in vehicles)
                {
                    CreateUpdateHmvNoticeVehicleDto input1 = new CreateUpdateHmvNoticeVehicleDto();
                    input1.NoticeId = dto.Id;
                    input1.VehicleId = vehicle.Id;
                    input1.IsRead = false;
                    input1.RealTime = DateTime.MinValue;
                    var noticeVehicle = ObjectMapper.Map<CreateUpdateHmvNoticeVehicleDto, HmvNoticeVehicle>(input1);
                    noticeVehicles.Add(noticeVehicle);
                }
                await _noticeVehicleRepository.InsertManyAsync(noticeVehicles);
                // Device numbers come only from vehicles actually found, so the event targets the
                // same set as the inserted links.
                var deviceNos = vehicles.Select(item => item.DeviceNo).ToArray();

                var eto = new HmvNoticeEto()
                {
                    Id = dto.Id,
                    Title = dto.Title,
                    Content = dto.Content,
                    CreationTime = dto.CreationTime,
                    DeviceNos = deviceNos,
                };
                // Published after the links are inserted.
                await _distributedEventBus.PublishAsync(eto);

                return dto;

            }
            // With a null or empty VehicleIds nothing is saved and the caller gets null.
            return default;

        }

        protected override async Task<List<HmvNoticeDto>> MapToGetListOutputDtosAsync(List<HmvNotice> entities)
        {
            // All link rows and vehicles are loaded once, then matched in memory for each notice
            // on the page.
            var noticeVehicles = await _noticeVehicleRepository.GetListAsync();
            var vehicles = await _vehicleRepository.GetListAsync();
            var dtos = await base.MapToGetListOutputDtosAsync(entities);
            foreach (var dto in dtos)
            {

                // LINQ sorting is stable, so this orders read links first and keeps RealTime order
                // within each group.
                var noticeVehicleList = noticeVehicles.Where(x => x.NoticeId == dto.Id).OrderBy(x => x.RealTime).OrderByDescending(x => x.IsRead).ToList();

                if (noticeVehicleList != null && noticeVehicleList.Count > 0)
                {
                    dto.Vehicles = new List<HmvNoticeVehicleStateDto>();
                    foreach (var noticeVehicle in noticeVehicleList)
                    {
                        var vehicle = vehicles.FirstOrDefault(x => x.Id == noticeVehicle.VehicleId);
                        // Links whose vehicle no longer exists are left out of Vehicles.
                        if (vehicle != null)
                        {
                            dto.Vehicles.Add(new HmvNoticeVehicleStateDto()
                            {
                                DeviceNo = vehicle.DeviceNo,
                                Name = vehicle.Name,
                                IsRead = noticeVehicle.IsRead,
                                RealTime = noticeVehicle.RealTime,
                            });
                        }
                    }
                }
            }
            return dtos;

        }

    }
}

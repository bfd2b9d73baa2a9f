/*
 * Stores records reported by devices, keeps the latest record for each device number in the
 * distributed cache, and publishes each new record as a distributed event. CreateAsync writes to
 * that cache. GetCurrentListAsync walks all team vehicles and reads the cache by their DeviceNo.
 * GetListAsync resolves a vehicle id to its device number and queries the stored history within a
 * time window.
 */
using Zalvotia.Highway.MaintenanceVehicle.Records;
using Zalvotia.Highway.MaintenanceVehicle.Records.Dtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Caching;
using Volo.Abp.EventBus.Distributed;

namespace Zalvotia.Highway.MaintenanceVehicle.Records
{
    public class HmvRecordAppService : MaintenanceVehicleAppService, IHmvRecordAppService
    {
        private readonly IHmvRecordRepository _repository;
        private readonly Teams.IHmvTeamVehicleRepository _vehicleRepository;
        private readonly IDistributedCache<HmvRecord> _cache;
        private readonly IDistributedEventBus _distributedEventBus;

        public HmvRecordAppService(IHmvRecordRepository repository,
            Teams.IHmvTeamVehicleRepository vehicleRepository,
            IDistributedCache<HmvRecord> cache,
            IDistributedEventBus distributedEventBus)
        {
            _repository = repository;
            _vehicleRepository = vehicleRepository;
            _cache = cache;
            _distributedEventBus = distributedEventBus;
        }

        public virtual async Task<HmvRecordDto> CreateAsync(CreateUpdateHmvRecordDto input)
        {
            var record = await _repository.InsertAsync(ObjectMapper.Map<CreateUpdateHmvRecordDto, HmvRecord>(input));
            // The cache is keyed by device number, so each new record overwrites the previous one
            // for that device.
            await _cache.SetAsync(record.DeviceNo, record);
            // The event is mapped from the input rather than from the inserted entity.
            await _distributedEventBus.PublishAsync(ObjectMapper.Map<CreateUpdateHmvRecordDto, HmvRecordEto>(input));
            return ObjectMapper.Map<HmvRecord, HmvRecordDto>(record);
        }

        public virtual async Task<ListResultDto<HmvRecordDto>> GetCurrentListAsync()
        {
            // This loads every vehicle and then does one cache read per vehicle.
            var list =await _vehicleRepository.GetListAsync();
            List <HmvRecordDto> dtos=new List<HmvRecordDto>();
            foreach (var item in list)
            {
                var record = await _cache.GetAsync(item.DeviceNo);
                // Vehicles whose device has no cached record are skipped, so the result can hold
                // fewer items than there are vehicles.
                if(record != null)
                {
                    var dto = ObjectMapper.Map<HmvRecord, HmvRecordDto>(record);
                    dtos.Add(dto);
                }
            }
            return new ListResultDto<HmvRecordDto>(dtos);
        }

        public virtual async Task<ListResultDto<HmvRecordInfoDto>> GetListAsync(HmvRecordRequestDto input)
        {
            // ABP's GetAsync throws when the id does not exist, so no history query runs for an
            // unknown vehicle. The true argument requests details.
            var vehicle=await _vehicleRepository.GetAsync(input.VehicleId,true);
            var list=await _repository.GetListAsync(vehicle.DeviceNo,input.StartTime,input.EndTime);
            return new ListResultDto<HmvRecordInfoDto>(ObjectMapper.Map<List<HmvRecord>,List<HmvRecordInfoDto>>(list));
        }
    }
}

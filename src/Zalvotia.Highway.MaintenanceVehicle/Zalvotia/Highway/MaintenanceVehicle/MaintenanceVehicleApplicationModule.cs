/*
 * Wires up the application layer on top of the domain, contracts, DDD application, AutoMapper and
 * caching modules, and registers AutoMapper as the object mapper with this assembly's profiles.
 */
using Zalvotia.Highway.MaintenanceVehicle;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Caching;
using Volo.Abp.Modularity;

namespace Zalvotia.Highway.MaintenanceVehicle;

[DependsOn(
    typeof(MaintenanceVehicleDomainModule),
    typeof(MaintenanceVehicleApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(AbpCachingModule)
    )]
public class MaintenanceVehicleApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<MaintenanceVehicleApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate set to true, map configuration is checked, so a map with an
            // unaccounted member fails instead of silently skipping it.
            options.AddMaps<MaintenanceVehicleApplicationModule>(validate: true);
        });
    }
}

/*
 * Gives this module's application services a shared base whose localization resolves against
 * MaintenanceVehicleResource and whose object mapping uses this application module's AutoMapper
 * maps.
 */
using Zalvotia.Highway.MaintenanceVehicle.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Highway.MaintenanceVehicle;

/* Inherit your application services from this class.
 */
public abstract class MaintenanceVehicleAppService : ApplicationService
{
    protected MaintenanceVehicleAppService()
    {
        LocalizationResource = typeof(MaintenanceVehicleResource);
        ObjectMapperContext = typeof(MaintenanceVehicleApplicationModule);
    }
}

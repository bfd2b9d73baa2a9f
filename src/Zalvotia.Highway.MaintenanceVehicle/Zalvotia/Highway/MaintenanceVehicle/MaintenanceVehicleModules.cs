/*
 * Two module types with no dependencies or service setup of their own.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Highway.MaintenanceVehicle;

public class MaintenanceVehicleDomainModule : AbpModule;

public class MaintenanceVehicleApplicationContractsModule : AbpModule;

/*
 * An empty class with no members or behavior of its own.
 */
namespace Zalvotia.Highway.MaintenanceVehicle.Localization;

public class MaintenanceVehicleResource;

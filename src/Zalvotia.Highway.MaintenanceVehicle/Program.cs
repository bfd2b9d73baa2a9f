/*
 * Starts the web service: registers a SQLite DbContext on the "Default" connection string, loads
 * the application module and its dependencies, creates the schema in a short-lived scope, then
 * maps controllers and runs.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.AspNetCore.Mvc;
using Zalvotia.Highway.MaintenanceVehicle;
using Zalvotia.Highway.MaintenanceVehicle.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<MaintenanceVehicleDbContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Default")));
builder.Services.AddApplication<MaintenanceVehicleApplicationModule>();
var app = builder.Build();
app.InitializeApplication();
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<MaintenanceVehicleDbContext>().Database.EnsureCreated();
}
app.MapControllers();
app.Run();

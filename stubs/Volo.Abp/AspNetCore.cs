// Stand-in for ABP's module loader and auto API controllers (app services as MVC controllers).
using System.Reflection;
using System.Text.RegularExpressions;
using AutoMapper;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Mvc;

public static class ServiceCollectionApplicationExtensions
{
    public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services) where TStartupModule : AbpModule
    {
        var modules = new List<Type>();
        void Load(Type moduleType)
        {
            if (modules.Contains(moduleType)) return;
            foreach (var dependency in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(attribute => attribute.DependedTypes)) Load(dependency);
            modules.Add(moduleType);
        }
        Load(typeof(TStartupModule));
        foreach (var module in modules.Select(type => (AbpModule)Activator.CreateInstance(type)))
        {
            module.ServiceConfigurationContext = new ServiceConfigurationContext(services);
            module.ConfigureServices(module.ServiceConfigurationContext);
        }
        foreach (var type in modules.Select(type => type.Assembly).Distinct().SelectMany(assembly => assembly.GetTypes()).Where(type => type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters))
        {
            var serviceTypes = type.GetInterfaces().Where(serviceType => type.Name.EndsWith(serviceType.Name[1..])).ToList();
            if (serviceTypes.Count == 0) continue;
            services.AddTransient(type, provider =>
            {
                var service = ActivatorUtilities.CreateInstance(provider, type);
                (service as ApplicationService)?.ServiceProvider = provider;
                return service;
            });
            foreach (var serviceType in serviceTypes) services.AddTransient(serviceType, provider => provider.GetRequiredService(type));
        }
        services.AddControllers(options => options.Conventions.Add(new AbpServiceConvention())).ConfigureApplicationPartManager(manager => manager.FeatureProviders.Add(new AbpConventionalControllerFeatureProvider())).AddControllersAsServices();
        return services;
    }
}

public static class AbpApplicationBuilderExtensions
{
    /// <summary>
    /// Only resolves the mapper, which builds the AutoMapper configuration; ABP's
    /// InitializeApplication runs every module's initialization hooks.
    /// </summary>
    public static void InitializeApplication(this IApplicationBuilder app) => app.ApplicationServices.GetRequiredService<IMapper>();
}

public class AbpConventionalControllerFeatureProvider : ControllerFeatureProvider
{
    protected override bool IsController(TypeInfo typeInfo) => typeof(IApplicationService).IsAssignableFrom(typeInfo) && typeInfo.IsPublic && !typeInfo.IsAbstract;
}

public class AbpServiceConvention : IApplicationModelConvention
{
    private static string ToKebabCase(string name) => Regex.Replace(name, "(?<!^)[A-Z]", "-$0").ToLowerInvariant();

    public void Apply(ApplicationModel application)
    {
        foreach (var controller in application.Controllers)
        foreach (var action in controller.Actions)
        {
            // Only these five prefixes pick the verb, so a method named Remove… or Patch… is
            // served as POST, while ABP's conventions map Remove to DELETE and Patch to PATCH.
            var prefix = new[] { "GetList", "Get", "Create", "Update", "Delete" }.FirstOrDefault(action.ActionName.StartsWith) ?? "";
            var verb = prefix switch { "GetList" or "Get" => "GET", "Update" => "PUT", "Delete" => "DELETE", _ => "POST" };
            var route = "api/app/" + ToKebabCase(controller.ControllerType.Name.Replace("AppService", ""));
            if (action.ActionName != prefix) route += "/" + ToKebabCase(action.ActionName[prefix.Length..]);
            foreach (var parameter in action.Parameters)
            {
                var type = parameter.ParameterType;
                if (parameter.ParameterName == "id") route += type.IsClass ? string.Concat(type.GetProperties().Select(property => $"/{{{property.Name}}}")) : "/{id}";
                else if (verb is "POST" or "PUT" && type.IsClass && type != typeof(string)) parameter.BindingInfo = new BindingInfo { BindingSource = BindingSource.Body };
            }
            action.Selectors[0].AttributeRouteModel = new AttributeRouteModel(new RouteAttribute(route));
            action.Selectors[0].ActionConstraints.Add(new HttpMethodActionConstraint([verb]));
        }
    }
}

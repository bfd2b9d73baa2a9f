// Stand-in for ABP's packages (no registry serves them here): only the members this back end calls.
using System.Collections;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Text.Json;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Linq;
using Volo.Abp.Modularity;

namespace Volo.Abp.Modularity
{
public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
{
    public Type[] DependedTypes { get; } = dependedTypes;
}

public class ServiceConfigurationContext(IServiceCollection services)
{
    public IServiceCollection Services { get; } = services;
}

/// <summary>
/// Only ConfigureServices exists here; ABP modules also have PreConfigureServices,
/// PostConfigureServices and application initialization hooks.
/// </summary>
public abstract class AbpModule
{
    public ServiceConfigurationContext ServiceConfigurationContext { get; set; }
    public virtual void ConfigureServices(ServiceConfigurationContext context) { }
    protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class => ServiceConfigurationContext.Services.Configure(configureOptions);
}
}

namespace Volo.Abp.Application
{
public class AbpDddApplicationModule : AbpModule;
}

namespace Volo.Abp.AutoMapper
{
public class AbpAutoMapperModule : AbpModule;

public class AbpAutoMapperOptions
{
    public MapperConfigurationExpression Configuration { get; } = new();
    public bool Validate { get; set; }
    public void AddMaps<TModule>(bool validate = false)
    {
        Configuration.AddMaps(typeof(TModule).Assembly);
        Validate |= validate;
    }
}

public static class AbpAutoMapperServiceCollectionExtensions
{
    public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) => services.AddSingleton(provider =>
    {
        var options = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value;
        var configuration = new MapperConfiguration(options.Configuration);
        if (options.Validate) configuration.AssertConfigurationIsValid();
        return configuration.CreateMapper();
    });
}
}

namespace Volo.Abp.Caching
{
using Microsoft.Extensions.Caching.Distributed;

public class AbpCachingModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context) => context.Services.AddDistributedMemoryCache().AddSingleton(typeof(IDistributedCache<>), typeof(DistributedCache<>));
}

public interface IDistributedCache<TCacheItem> where TCacheItem : class
{
    Task<TCacheItem> GetAsync(string key);
    Task SetAsync(string key, TCacheItem value);
}

public class DistributedCache<TCacheItem>(IDistributedCache cache) : IDistributedCache<TCacheItem> where TCacheItem : class
{
    public async Task<TCacheItem> GetAsync(string key) => await cache.GetAsync(key) is { } bytes ? JsonSerializer.Deserialize<TCacheItem>(bytes) : null;
    public Task SetAsync(string key, TCacheItem value) => cache.SetAsync(key, JsonSerializer.SerializeToUtf8Bytes(value));
}
}

namespace Volo.Abp.EventBus.Distributed
{
public interface IDistributedEventBus
{
    Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class;
}

public class LoggingDistributedEventBus(ILogger<LoggingDistributedEventBus> logger) : IDistributedEventBus
{
    public Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class
    {
        // Publishing only writes the event type and its JSON to the log and completes; ABP's
        // distributed event bus delivers the event to its handlers or a message broker.
        logger.LogInformation("Published {EventName} {EventData}", typeof(TEvent).Name, JsonSerializer.Serialize(eventData));
        return Task.CompletedTask;
    }
}
}

namespace Volo.Abp.Data
{
public interface IDataFilter
{
    IDisposable Disable<TFilter>() where TFilter : class;
}

public class DataFilter : IDataFilter, IDisposable
{
    /// <summary>
    /// Disable hands back this object and Dispose does nothing, so no filter is ever switched off
    /// in this stub; in ABP, Disable turns the filter off until the returned handle is disposed.
    /// </summary>
    public IDisposable Disable<TFilter>() where TFilter : class => this;
    public void Dispose() { }
}
}

namespace Volo.Abp.MultiTenancy
{
public interface IMultiTenant;
}

namespace Volo.Abp.Linq
{
public class AsyncQueryableExecuter
{
    public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable) => queryable.ToListAsync();
    public Task<T> FirstOrDefaultAsync<T>(IQueryable<T> queryable) => queryable.FirstOrDefaultAsync();
}
}

namespace Volo.Abp.Domain.Entities
{
public abstract class Entity<TKey>
{
    public virtual TKey Id { get; set; }
}

public class EntityNotFoundException(Type entityType, object id) : Exception($"There is no {entityType.Name} with id {id}.");
}

namespace Volo.Abp.Domain.Repositories
{
public interface IRepository<TEntity> : IQueryable<TEntity> where TEntity : class
{
    AsyncQueryableExecuter AsyncExecuter { get; }
    Task<List<TEntity>> GetListAsync();
    Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate);
    Task<TEntity> InsertAsync(TEntity entity);
    Task InsertManyAsync(IEnumerable<TEntity> entities);
    Task<TEntity> UpdateAsync(TEntity entity);
    Task DeleteAsync(Expression<Func<TEntity, bool>> predicate);
}

public interface IRepository<TEntity, TKey> : IRepository<TEntity> where TEntity : Entity<TKey>
{
    Task<TEntity> GetAsync(TKey id, bool includeDetails = true);
    Task DeleteAsync(TKey id);
}
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
public class EfCoreRepository<TDbContext, TEntity>(TDbContext dbContext) : IRepository<TEntity> where TDbContext : DbContext where TEntity : class
{
    private IQueryable<TEntity> Query => dbContext.Set<TEntity>();
    public AsyncQueryableExecuter AsyncExecuter { get; } = new();
    public Type ElementType => Query.ElementType;
    public Expression Expression => Query.Expression;
    public IQueryProvider Provider => Query.Provider;
    public IEnumerator<TEntity> GetEnumerator() => Query.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    public Task<List<TEntity>> GetListAsync() => Query.ToListAsync();
    public Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate) => Query.FirstOrDefaultAsync(predicate);
    public Task InsertManyAsync(IEnumerable<TEntity> entities) => SaveAsync(() => dbContext.AddRange(entities));
    public async Task<TEntity> InsertAsync(TEntity entity) { await SaveAsync(() => dbContext.Add(entity)); return entity; }
    public async Task<TEntity> UpdateAsync(TEntity entity) { await SaveAsync(() => dbContext.Update(entity)); return entity; }
    public Task DeleteAsync(Expression<Func<TEntity, bool>> predicate) => Query.Where(predicate).ExecuteDeleteAsync();
    /// <summary>
    /// Every insert, update and bulk insert saves at once; ABP's repositories save only when
    /// autoSave is passed or the unit of work completes.
    /// </summary>
    protected Task SaveAsync(Action change) { change(); return dbContext.SaveChangesAsync(); }
}

public class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext) : EfCoreRepository<TDbContext, TEntity>(dbContext), IRepository<TEntity, TKey> where TDbContext : DbContext where TEntity : Entity<TKey>
{
    /// <summary>
    /// includeDetails is ignored here; in ABP it makes GetAsync load the entity's related details.
    /// </summary>
    public async Task<TEntity> GetAsync(TKey id, bool includeDetails = true) => await FindAsync(entity => entity.Id.Equals(id)) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    public Task DeleteAsync(TKey id) => DeleteAsync(entity => entity.Id.Equals(id));
}
}

namespace Volo.Abp.Application.Dtos
{
public class EntityDto<TKey>
{
    public TKey Id { get; set; }
}

public class ListResultDto<T>(IReadOnlyList<T> items)
{
    public IReadOnlyList<T> Items { get; set; } = items;
}

public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items) : ListResultDto<T>(items)
{
    public long TotalCount { get; set; } = totalCount;
}

public class PagedAndSortedResultRequestDto
{
    public string Sorting { get; set; }
    public int SkipCount { get; set; }
    public int MaxResultCount { get; set; } = 10;
}
}

namespace Volo.Abp.Application.Services
{
public interface IApplicationService;

public abstract class ApplicationService : IApplicationService
{
    public IServiceProvider ServiceProvider { get; set; }
    protected Type LocalizationResource { get; set; }
    protected Type ObjectMapperContext { get; set; }
    protected IMapper ObjectMapper => ServiceProvider.GetRequiredService<IMapper>();
    protected AsyncQueryableExecuter AsyncExecuter { get; } = new();
}

public abstract class AbstractKeyCrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity> repository) : ApplicationService
    where TEntity : class where TGetListInput : PagedAndSortedResultRequestDto
{
    protected IRepository<TEntity> Repository { get; } = repository;
    protected virtual string GetPolicyName { get; set; }
    protected virtual string GetListPolicyName { get; set; }
    protected virtual string CreatePolicyName { get; set; }
    protected virtual string UpdatePolicyName { get; set; }
    protected virtual string DeletePolicyName { get; set; }

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        await CheckPolicyAsync(GetPolicyName);
        return await MapToGetOutputDtoAsync(await GetEntityByIdAsync(id));
    }

    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        await CheckPolicyAsync(GetListPolicyName);
        var totalCount = await Repository.CountAsync();
        var query = string.IsNullOrWhiteSpace(input.Sorting) ? ApplyDefaultSorting(Repository) : Repository.OrderBy(input.Sorting);
        var entities = await query.Skip(input.SkipCount).Take(input.MaxResultCount).ToListAsync();
        return new PagedResultDto<TEntityDto>(totalCount, await MapToGetListOutputDtosAsync(entities));
    }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        await CheckPolicyAsync(CreatePolicyName);
        return await MapToGetOutputDtoAsync(await Repository.InsertAsync(ObjectMapper.Map<TCreateInput, TEntity>(input)));
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        await CheckPolicyAsync(UpdatePolicyName);
        var entity = await GetEntityByIdAsync(id);
        ObjectMapper.Map(input, entity);
        return await MapToGetOutputDtoAsync(await Repository.UpdateAsync(entity));
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        await CheckPolicyAsync(DeletePolicyName);
        await DeleteByIdAsync(id);
    }

    protected abstract Task DeleteByIdAsync(TKey id);
    protected abstract Task<TEntity> GetEntityByIdAsync(TKey id);
    protected virtual IQueryable<TEntity> ApplyDefaultSorting(IQueryable<TEntity> query) => query;
    protected virtual Task<TEntityDto> MapToGetOutputDtoAsync(TEntity entity) => Task.FromResult(ObjectMapper.Map<TEntity, TEntityDto>(entity));
    protected virtual Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities) => Task.FromResult(ObjectMapper.Map<List<TEntity>, List<TEntityDto>>(entities));
    /// <summary>
    /// No authorization check is made whatever policy name is set; ABP's version rejects callers
    /// lacking the named policy.
    /// </summary>
    protected virtual Task CheckPolicyAsync(string policyName) => Task.CompletedTask;
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity, TKey> repository)
    : AbstractKeyCrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(repository)
    where TEntity : Entity<TKey> where TGetListInput : PagedAndSortedResultRequestDto
{
    protected new IRepository<TEntity, TKey> Repository { get; } = repository;
    protected override Task DeleteByIdAsync(TKey id) => Repository.DeleteAsync(id);
    protected override Task<TEntity> GetEntityByIdAsync(TKey id) => Repository.GetAsync(id);
    protected override IQueryable<TEntity> ApplyDefaultSorting(IQueryable<TEntity> query) => query.OrderByDescending(entity => entity.Id);
}
}

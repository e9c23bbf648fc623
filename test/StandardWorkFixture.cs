using Jalrinix.StandardWork.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;

namespace Jalrinix.StandardWork.Tests;

/// <summary>
/// One ABP application with the module for the whole run, over a test database created afresh.
/// </summary>
public class StandardWorkFixture : IAsyncLifetime
{
    private readonly List<IServiceScope> _scopes = new();

    public IAbpApplicationWithInternalServiceProvider Application { get; private set; }

    public async Task InitializeAsync()
    {
        Application = await AbpApplicationFactory.CreateAsync<StandardWorkEntityFrameworkCoreModule>(options =>
            options.Configuration.BasePath = AppContext.BaseDirectory);
        await Application.InitializeAsync();
        var database = Get<StandardWorkDbContext>().Database;
        await database.EnsureDeletedAsync();
        await database.EnsureCreatedAsync();
    }

    /// <summary>A service of a new DI scope, so each repository reads through a context of its own.</summary>
    public T Get<T>() where T : notnull
    {
        var scope = Application.ServiceProvider.CreateScope();
        _scopes.Add(scope);
        return scope.ServiceProvider.GetRequiredService<T>();
    }

    /// <summary>Stores the entities through a context of their own.</summary>
    public async Task SeedAsync(params object[] entities)
    {
        var dbContext = Get<StandardWorkDbContext>();
        dbContext.AddRange(entities);
        await dbContext.SaveChangesAsync();
    }

    public async Task DisposeAsync()
    {
        _scopes.ForEach(x => x.Dispose());
        await Application.ShutdownAsync();
        Application.Dispose();
    }
}

[CollectionDefinition(nameof(StandardWorkCollection))]
public class StandardWorkCollection : ICollectionFixture<StandardWorkFixture>
{
}

// Hosts the module as an ABP application would: stores a work with two versions and reads it back.
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.WorkDesign.Works;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;

// Configuration, including the connection string, is read relative to the executable's folder.
using var application = await AbpApplicationFactory.CreateAsync<StandardWorkEntityFrameworkCoreModule>(options =>
    options.Configuration.BasePath = AppContext.BaseDirectory);
// The service provider is only usable after initialization.
await application.InitializeAsync();

using (var scope = application.ServiceProvider.CreateScope())
{
    // Builds the tables from the model when they are missing, without migrations.
    await scope.ServiceProvider.GetRequiredService<StandardWorkDbContext>().Database.EnsureCreatedAsync();
    var work = new Work { Title = "Boiler room round", OrganizationUnitId = Guid.NewGuid(), State = WorkState.Published };
    work.Details.Add(new WorkDetail { Version = "1.0", VersionNumber = 1 });
    // CurrentVersion follows VersionNumber, so this detail, number 2, is the one printed as
    // current.
    work.Details.Add(new WorkDetail { Version = "1.1", VersionNumber = 2 });
    await scope.ServiceProvider.GetRequiredService<IWorkRepository>().InsertAsync(work);
}

// A new scope gets a new context, so these reads come from the database, not from the entities
// tracked above.
using (var scope = application.ServiceProvider.CreateScope())
{
    var works = scope.ServiceProvider.GetRequiredService<IWorkRepository>();
    foreach (var work in await works.GetListAsync())
    {
        // If Details was not loaded, this prints 0 versions and a blank current version, since
        // CurrentVersion is then null.
        Console.WriteLine($"Work {work.Id}: {work.Title}, {work.Details.Count} versions, current {work.CurrentVersion?.Version}");
    }

    foreach (var desc in await works.GetWorkDescListAsync())
    {
        Console.WriteLine($"WorkDesc {desc.Id}: version {desc.Version} ({desc.VersionId})");
    }
}

await application.ShutdownAsync();

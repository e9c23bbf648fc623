/*
 * Checks the module's wiring and schema. The db context interface must resolve to the concrete
 * context on the "StandardWork" connection string. A list of repository interfaces and the error
 * describer must resolve from the container. The created database must hold a table for every
 * entity type, and device result tokens must be unique.
 */
using Jalrinix.AbpExtensions.Users;
using Jalrinix.StandardWork.DeviceInspectResults;
using Jalrinix.StandardWork.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.InspectResults;
using Jalrinix.StandardWork.Exec.Result;
using Jalrinix.StandardWork.Exec.Statistics;
using Jalrinix.StandardWork.Exec.WorkAudits;
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.InspectItemResults;
using Jalrinix.StandardWork.InspectResults;
using Jalrinix.StandardWork.WorkDesign;
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Jalrinix.StandardWork.WorkDesign.DataTypes;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Jalrinix.StandardWork.WorkDesign.TaskGroupStates;
using Jalrinix.StandardWork.WorkDesign.Tasks;
using Jalrinix.StandardWork.WorkDesign.Works;
using Jalrinix.StandardWork.WorkResults;
using Jalrinix.StandardWork.Works;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Tests;

[Collection(nameof(StandardWorkCollection))]
public class StartTests(StandardWorkFixture fixture)
{
    [Fact]
    public void Module_boots_on_the_StandardWork_connection_string_and_resolves_every_repository()
    {
        var dbContext = fixture.Get<IStandardWorkDbContext>();
        Assert.IsType<StandardWorkDbContext>(dbContext);
        // The context must use the connection string configured under the name "StandardWork".
        Assert.Equal(fixture.Get<IConfiguration>().GetConnectionString("StandardWork"),
            ((StandardWorkDbContext)dbContext).Database.GetConnectionString());

        var repositories = new[]
        {
            typeof(IWorkRepository), typeof(IWorkTaskGroupRepository), typeof(IWorkTaskRepository),
            typeof(IConditionRepository), typeof(IDataListRepository), typeof(ITaskGroupStateCategoryRepository),
            typeof(IJalrizoUserRepository), typeof(IWorkResultRepository), typeof(IWorkResultReadOnlyRepository),
            typeof(IWorkResultStatisticsRepository), typeof(IWorkStatisticsRepository), typeof(IDeviceStatisticsRepository),
            typeof(IDeviceInspectResultRepository), typeof(IDeviceInspectResultReadOnlyRepository),
            typeof(IDeviceResultStatisticsRepository), typeof(IDeviceInspectDetailRepository),
            typeof(IInspectItemResultRepository), typeof(IInspectItemResultReadOnlyRepository),
            typeof(IInspectItemDetailRepository), typeof(IInspectItemResultRecordRepository),
            typeof(IInspectResultRepository), typeof(IRepository<InspectResultFileToken>), typeof(IWorkAuditRepository),
            typeof(IWarningRecordRepository), typeof(IInspectItemEventRepairNoteRepository),
            typeof(IWorkResultEventPushRecordRepository), typeof(IWorkGroupRepository), typeof(IWorkRecordRepository),
            typeof(WorkDesignErrorDescriber)
        };
        foreach (var repository in repositories)
        {
            // GetService gives null for an unregistered type, and IsInstanceOfType(null) is false,
            // so a missing registration fails with the type's name as the message.
            Assert.True(repository.IsInstanceOfType(fixture.Application.ServiceProvider.GetService(repository)), repository.Name);
        }
    }

    [Fact]
    public async Task Schema_holds_every_table_and_refuses_a_second_device_result_with_the_same_token()
    {
        var dbContext = fixture.Get<StandardWorkDbContext>();
        // For SqlQuery over a scalar type, EF Core expects the result column to be named Value,
        // hence the quoted alias. The query lists the tables of schema 'public'.
        var tables = await dbContext.Database
            .SqlQuery<string>($"SELECT table_name AS \"Value\" FROM information_schema.tables WHERE table_schema = 'public'")
            .ToListAsync();
        // Every entity type of the model must map to one of those tables.
        Assert.All(dbContext.Model.GetEntityTypes(), x => Assert.Contains(x.GetTableName(), tables));

        // A new token keeps rows from other tests out of the clash.
        var token = Guid.NewGuid().ToString();
        await fixture.SeedAsync(new DeviceInspectResult { Token = token });
        // Each SeedAsync runs on its own context, so the duplicate reaches the database, which
        // refuses it, and EF Core raises DbUpdateException.
        await Assert.ThrowsAsync<DbUpdateException>(() => fixture.SeedAsync(new DeviceInspectResult { Token = token }));
    }
}

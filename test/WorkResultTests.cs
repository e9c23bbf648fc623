/*
 * Integration tests of the work-result repositories against a store shared through the
 * StandardWork collection fixture. Each test calls SeedAsync for a fresh organization unit, two
 * works and three results, then resolves a repository from the fixture and checks lookups, history
 * windows, filtered paging, read-only projections, statistics, audits and push records. Other
 * tests leave rows in the same store, so assertions either filter by the seeded unit or intersect
 * the returned ids with the seeded ones. Results are compared by start hour through Hours, so each
 * expected array fixes both membership and order.
 */
using Jalrinix.Common.Abstractions.SeverityLevels;
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.Result;
using Jalrinix.StandardWork.Exec.Statistics;
using Jalrinix.StandardWork.Exec.WorkAudits;
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.WorkDesign.Works;
using Jalrinix.StandardWork.WorkResults;

namespace Jalrinix.StandardWork.Tests;

[Collection(nameof(StandardWorkCollection))]
public class WorkResultTests(StandardWorkFixture fixture)
{
    /// <summary>
    /// All seeded times are hour offsets from this fixed day, so each result is named by its start
    /// hour.
    /// </summary>
    private static readonly DateTime Day = new(2026, 3, 1);

    /// <summary>
    /// Carries the seeded ids so tests can filter by unit, work, auditor, executing user and
    /// creator.
    /// </summary>
    private record Seeded(Guid Unit, Work Alpha, Work Beta, WorkResult[] Results, Guid Auditor, Guid ExecUser, Guid Submitor);

    /// <summary>
    /// Two works of one organization unit and three results, known by their start hour: 8 and 10 of
    /// Alpha, 12 of Beta. 8 is completed, took 30% over the work's average and has another user's
    /// audit, 10 is running and audited by Alpha's auditor, 12 timed out, has no end and no statistics.
    /// </summary>
    private async Task<Seeded> SeedAsync()
    {
        var unit = Guid.NewGuid();
        var auditor = Guid.NewGuid();
        // A random suffix keeps titles unique across tests; Alpha gets one detail, version "1.0",
        // and Beta none.
        var alpha = WorkTests.NewWork("Alpha " + Guid.NewGuid(), unit, "1.0");
        alpha.WorkGroupId = Guid.NewGuid();
        alpha.Auditors.Add(new WorkAuditor { UserId = auditor });
        var beta = WorkTests.NewWork("Beta " + Guid.NewGuid(), unit);
        beta.WorkGroupId = Guid.NewGuid();
        await fixture.SeedAsync(alpha, beta);
        var results = new[]
        {
            NewResult(alpha, 8, WorkflowStatus.Completed), NewResult(alpha, 10, WorkflowStatus.Running),
            NewResult(beta, 12, WorkflowStatus.TimedOut)
        };
        results[2].EndTime = null;
        // Seeded is built before the results are saved so the executing user and submitter ids it
        // generates can be attached to result 8.
        var seeded = new Seeded(unit, alpha, beta, results, auditor, Guid.NewGuid(), Guid.NewGuid());
        results[0].ExecUsers.Add(new WorkExecuteUser { UserId = seeded.ExecUser });
        results[0].CreatorId = seeded.Submitor;
        await fixture.SeedAsync(results);
        // Statistics and audits are created after the results are saved and take the results' Id
        // values as they stand then. Alpha's average of 100 against durations 130 and 110 puts 8
        // thirty percent and 10 ten percent over; Beta has no work statistics.
        await fixture.SeedAsync(new WorkStatistics { WorkId = alpha.Id, AverageTimeConsuming = 100 },
            new WorkResultStatistics { WorkResultId = results[0].Id, Duration = 130, HighestPonderance = ImportanceLevel.Major },
            new WorkResultStatistics { WorkResultId = results[1].Id, Duration = 110 },
            new WorkAudit { WorkResultId = results[1].Id, UserId = auditor },
            new WorkAudit { WorkResultId = results[0].Id, UserId = Guid.NewGuid(), Comprehensive = true });
        return seeded;
    }

    /// <summary>
    /// Each result ends one hour after it starts: 8 ends at 9:00, 10 at 11:00 and 12 at 13:00.
    /// </summary>
    private static WorkResult NewResult(Work work, int hour, WorkflowStatus status) => new()
    {
        WorkId = work.Id, StartTime = Day.AddHours(hour), EndTime = Day.AddHours(hour + 1), WorkExecStatus = status,
        WorkResultIdentity = Guid.NewGuid()
    };

    /// <summary>
    /// Keeps the repository's order, so assertions check sorting as well as membership.
    /// </summary>
    private static int[] Hours(IEnumerable<WorkResult> results) => results.Select(x => x.StartTime.Hour).ToArray();

    [Fact]
    public async Task Work_results_are_found_with_details_by_identity_and_work_and_updated()
    {
        var s = await SeedAsync();
        var repository = fixture.Get<IWorkResultRepository>();

        // FindAsync is expected to load the work with its single detail and the executing users;
        // FindDetailAsync, keyed by WorkResultIdentity instead of Id, must load the same.
        var found = await repository.FindAsync(s.Results[0].Id);
        Assert.Single(found.Work.Details);
        Assert.Equal(s.ExecUser, Assert.Single(found.ExecUsers).UserId);
        Assert.Equal(s.Results[1].Id, (await repository.FindByIdentifier(s.Results[1].WorkResultIdentity)).Id);
        // Beta has only result 12, so FindByWorkId has one candidate.
        Assert.Equal(s.Results[2].Id, (await repository.FindByWorkId(s.Beta.Id)).Id);
        var detail = await fixture.Get<IWorkResultRepository>().FindDetailAsync(s.Results[0].WorkResultIdentity);
        Assert.Single(detail.Work.Details);
        Assert.Equal(s.ExecUser, Assert.Single(detail.ExecUsers).UserId);

        found.WorkExecStatus = WorkflowStatus.TimedOut;
        await repository.UpdateWorkResultAsync(found);
        // Rereading through a newly resolved repository confirms the status reached the store.
        Assert.Equal(WorkflowStatus.TimedOut, (await fixture.Get<IWorkResultRepository>().FindAsync(found.Id, false)).WorkExecStatus);
    }

    [Fact]
    public async Task History_keeps_finished_results_strictly_inside_the_window()
    {
        var s = await SeedAsync();
        var repository = fixture.Get<IWorkResultRepository>();

        // Between 0:00 and 12:00 only 8 is returned; 10 also lies inside the window but is still
        // running.
        Assert.Equal(new[] { 8 }, Hours(await repository.GetHistoryDataAsync(s.Alpha.Id, Day, Day.AddHours(12))));
        // Result 8 ends exactly at 9:00, so a window ending at 9:00 excludes it: the end bound is
        // strict.
        Assert.Empty(await repository.GetHistoryDataAsync(s.Alpha.Id, Day, Day.AddHours(9)));
    }

    [Fact]
    public async Task Completed_results_are_listed_with_or_without_statistics()
    {
        var s = await SeedAsync();
        var results = s.Results.Select(x => x.Id).ToArray();
        var repository = fixture.Get<IWorkResultRepository>();

        // Intersecting with this seed's ids drops other tests' rows, and int.MaxValue keeps any
        // from being cut off. With false the list holds 8 and 10, both of which have end times and
        // statistics; 12 has neither.
        Assert.Equal(results[..2].Order(), (await repository.GetListCompletedAsync(false, int.MaxValue)).Select(x => x.Id).Intersect(results).Order());
        // Giving 12 an end time of 13:00 makes it finished; with true it is then the only seeded
        // result returned, and it is the only one without statistics.
        s.Results[2].EndTime = Day.AddHours(13);
        await fixture.Get<IWorkResultRepository>().UpdateWorkResultAsync(s.Results[2]);
        Assert.Equal(new[] { results[2] }, (await repository.GetListCompletedAsync(true, int.MaxValue)).Select(x => x.Id).Intersect(results));
    }

    [Fact]
    public async Task Page_and_count_apply_each_filter_and_the_sorting()
    {
        var s = await SeedAsync();
        var repository = fixture.Get<IWorkResultRepository>();
        // Wraps GetListAsync with the seeded unit always passed, so each call sees only this
        // seed's three results; parameters left unset leave that filter off.
        Task<List<WorkResult>> List(string filter = "", DateTime? startTimeMin = null, DateTime? startTimeMax = null,
            DateTime? endTimeMin = null, DateTime? endTimeMax = null, Guid? workId = null, IList<Guid> execUsers = null,
            bool? timeConsumingException = null, ImportanceLevel? importance = null, WorkflowStatus[] workExecStatus = null,
            IList<Guid?> workGroupIds = null, Guid? auditor = null, bool? audited = null, Guid? submitor = null,
            string sorting = null, int maxResultCount = int.MaxValue, int skipCount = 0, List<Guid> workResultIds = null) =>
            repository.GetListAsync(filter, startTimeMin, startTimeMax, endTimeMin, endTimeMax, workId, s.Unit, execUsers,
                timeConsumingException, importance, workExecStatus, workGroupIds, auditor, audited, submitor, sorting,
                maxResultCount, skipCount, default, workResultIds);

        // With no sorting the newest start comes first; "StartTime" gives ascending order, and
        // skipping one of the descending list with a page of one yields 10.
        Assert.Equal(new[] { 12, 10, 8 }, Hours(await List()));
        Assert.Equal(new[] { 8, 10, 12 }, Hours(await List(sorting: "StartTime")));
        Assert.Equal(new[] { 10 }, Hours(await List(maxResultCount: 1, skipCount: 1)));
        // The first ten characters are "Alpha " plus four characters of the Guid, which match only
        // Alpha's results 10 and 8.
        Assert.Equal(new[] { 10, 8 }, Hours(await List(s.Alpha.Title[..10])));
        // Start bounds are inclusive: 10:00 is kept both by a minimum and by a maximum of 10:00.
        Assert.Equal(new[] { 12, 10 }, Hours(await List(startTimeMin: Day.AddHours(10))));
        Assert.Equal(new[] { 10, 8 }, Hours(await List(startTimeMax: Day.AddHours(10))));
        // End bounds are inclusive too, since 8 ends at 9:00; 12, with no end, fails every end
        // bound.
        Assert.Equal(new[] { 10, 8 }, Hours(await List(endTimeMin: Day.AddHours(9))));
        Assert.Equal(new[] { 8 }, Hours(await List(endTimeMax: Day.AddHours(9))));
        Assert.Equal(new[] { 12 }, Hours(await List(workId: s.Beta.Id)));
        Assert.Equal(new[] { 8 }, Hours(await List(execUsers: new[] { s.ExecUser })));
        // 8 at 130 against 100 counts as over time and 10 at 110 does not; 12, without statistics,
        // falls on the false side with 10.
        Assert.Equal(new[] { 8 }, Hours(await List(timeConsumingException: true)));
        Assert.Equal(new[] { 12, 10 }, Hours(await List(timeConsumingException: false)));
        Assert.Equal(new[] { 8 }, Hours(await List(importance: ImportanceLevel.Major)));
        Assert.Equal(new[] { 12, 8 }, Hours(await List(workExecStatus: new[] { WorkflowStatus.Completed, WorkflowStatus.TimedOut })));
        Assert.Equal(new[] { 12 }, Hours(await List(workGroupIds: new[] { s.Beta.WorkGroupId })));
        // Alpha names this auditor, so both its results match even though 8 was audited by someone
        // else.
        Assert.Equal(new[] { 10, 8 }, Hours(await List(auditor: s.Auditor)));
        // With an auditor, audited asks whether that auditor audited: 10 yes, and 8 no despite
        // another user's audit.
        Assert.Equal(new[] { 10 }, Hours(await List(auditor: s.Auditor, audited: true)));
        Assert.Equal(new[] { 8 }, Hours(await List(auditor: s.Auditor, audited: false)));
        // Without an auditor, audited checks for any audit: 8 and 10 have one and 12 has none.
        Assert.Equal(new[] { 10, 8 }, Hours(await List(audited: true)));
        Assert.Equal(new[] { 12 }, Hours(await List(audited: false)));
        // Submitter matches CreatorId, which is set only on 8.
        Assert.Equal(new[] { 8 }, Hours(await List(submitor: s.Submitor)));
        Assert.Equal(new[] { 10 }, Hours(await List(workResultIds: new() { s.Results[1].Id })));
        // Counts apply the same filters as the list: 3 in the unit, 2 not over time as in the
        // false case above, and 1 in Beta's group.
        Assert.Equal(3, await repository.GetCountAsync(organizationUnitId: s.Unit));
        Assert.Equal(2, await repository.GetCountAsync(organizationUnitId: s.Unit, timeConsumingException: false));
        Assert.Equal(1, await repository.GetCountAsync(organizationUnitId: s.Unit, workGroupIds: new[] { s.Beta.WorkGroupId }));
    }

    [Fact]
    public async Task Read_only_results_come_with_work_and_statistics_and_details_with_devices_and_items()
    {
        var s = await SeedAsync();
        var identity = s.Results[0].WorkResultIdentity;
        // Two device results share result 8's identity; only the first gets statistics and inspect
        // items below.
        var devices = new[] { Guid.NewGuid(), Guid.NewGuid() }
            .Select(x => new DeviceInspectResult { DeviceId = x, WorkResultIdentity = identity, Token = Guid.NewGuid().ToString() }).ToArray();
        await fixture.SeedAsync(devices);
        // Inspect items are linked to a device by DeviceId and WorkResultIdentity, not by the
        // device result's Id.
        await fixture.SeedAsync(new DeviceResultStatistics { DeviceResultId = devices[0].Id, DeviceId = devices[0].DeviceId },
            new InspectItemResult { DeviceId = devices[0].DeviceId, WorkResultIdentity = identity, Token = Guid.NewGuid().ToString() },
            new InspectItemResult { DeviceId = devices[0].DeviceId, WorkResultIdentity = identity, Token = Guid.NewGuid().ToString() });
        var repository = fixture.Get<IWorkResultReadOnlyRepository>();

        // The read-only count agrees with the writable one: 3 in total and 1 over time.
        Assert.Equal(3, await repository.GetCountAsync(organizationUnitId: s.Unit));
        Assert.Equal(1, await repository.GetCountAsync(organizationUnitId: s.Unit, timeConsumingException: true));
        // Only 10 and 8 come back, newest first; 12, the result with no statistics and no end, is
        // absent even though the count above includes it.
        var results = await repository.GetResultsAsync(organizationUnitId: s.Unit);
        Assert.Equal(new[] { 10, 8 }, Hours(results.Select(x => x.Result)));
        // Index 1 is result 8, so its work is Alpha and its statistics hold the seeded duration of
        // 130.
        Assert.Equal(s.Alpha.Title, results[1].Work.Title);
        Assert.Equal(130, results[1].Statistics.Duration);
        Assert.Single(results[1].Result.ExecUsers);
        Assert.Equal(new[] { 8 }, Hours((await repository.GetResultsAsync(organizationUnitId: s.Unit, sorting: "StartTime", maxResultCount: 1)).Select(x => x.Result)));

        var details = await repository.GetWorkResultDetailsAsync(identity);
        Assert.Equal(130, details.Statistics.Duration);
        var device = details.DeviceResults.Single(x => x.Result.Id == devices[0].Id);
        Assert.NotNull(device.Statistics);
        Assert.Equal(2, device.InspectItemResults.Count);
        // A device without items gets an empty list, not null.
        Assert.Empty(details.DeviceResults.Single(x => x.Result.Id == devices[1].Id).InspectItemResults);
    }

    [Fact]
    public async Task Statistics_of_results_works_and_devices_are_found_by_their_owner()
    {
        var s = await SeedAsync();
        var deviceId = Guid.NewGuid();
        await fixture.SeedAsync(new DeviceStatistics { DeviceId = deviceId, AverageTimeConsuming = 5 });
        var results = fixture.Get<IWorkResultStatisticsRepository>();

        Assert.Equal(130, (await results.FindByResultIdAsync(s.Results[0].Id)).Duration);
        // Only 8 and 10 have statistics, so three ids give two rows; with no ids the list is empty
        // rather than holding everything.
        Assert.Equal(2, (await results.GetListAsync(s.Results.Select(x => x.Id).ToArray())).Count);
        Assert.Empty(await results.GetListAsync());
        Assert.Equal(100, (await fixture.Get<IWorkStatisticsRepository>().FindByWorkIdAsync(s.Alpha.Id)).AverageTimeConsuming);
        // Beta never got work statistics, so the lookup returns null.
        Assert.Null(await fixture.Get<IWorkStatisticsRepository>().FindByWorkIdAsync(s.Beta.Id));
        var devices = fixture.Get<IDeviceStatisticsRepository>();
        Assert.Equal(5, (await devices.FindByDeviceId(deviceId)).AverageTimeConsuming);
        // The unknown second device id is ignored, which leaves the one seeded row.
        Assert.Single(await devices.GetListAsync(deviceId, Guid.NewGuid()));
    }

    [Fact]
    public async Task Audits_are_found_by_result_auditor_and_comprehensiveness()
    {
        var s = await SeedAsync();
        var audits = fixture.Get<IWorkAuditRepository>();

        Assert.Single(await audits.GetbyWorkResultAsync(s.Results[1].Id));
        Assert.NotNull(await audits.GetbyAuditorAsync(s.Results[1].Id, s.Auditor));
        // Result 12 has no audit at all, so the auditor lookup is null.
        Assert.Null(await audits.GetbyAuditorAsync(s.Results[2].Id, s.Auditor));
        // Audits exist for 8 and 10 only; with no ids every stored audit is returned, including
        // other tests' audits, hence at least two.
        Assert.Equal(2, (await audits.GetListbyIds(s.Results.Select(x => x.Id).ToArray())).Count);
        Assert.True((await audits.GetListbyIds()).Count >= 2);
        // Only 8's audit is comprehensive; 10's audit leaves the flag unset.
        Assert.NotNull(await audits.GetComprehensiveAsync(s.Results[0].Id));
        Assert.Null(await audits.GetComprehensiveAsync(s.Results[1].Id));
    }

    [Fact]
    public async Task Event_push_record_is_found_by_its_result()
    {
        var s = await SeedAsync();
        var userId = Guid.NewGuid();
        await fixture.SeedAsync(new WorkResultEventPushRecord { WorkResultId = s.Results[0].Id, UserId = userId });

        var records = fixture.Get<IWorkResultEventPushRecordRepository>();
        Assert.Equal(userId, (await records.FindByResultIdAsync(s.Results[0].Id))!.UserId);
        // Result 10 has no push record, so the lookup reads null.
        Assert.Null(await records.FindByResultIdAsync(s.Results[1].Id));
    }
}

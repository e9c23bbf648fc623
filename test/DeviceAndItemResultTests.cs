/*
 * Checks the queries of the device-result, device-statistics, device-detail and inspect-item
 * repositories against the database the collection shares. Each test seeds rows through
 * fixture.SeedAsync and resolves its repositories through fixture.Get, so every query runs on a
 * context of its own scope. It then asserts which of the seeded rows come back. Seeded rows are
 * tied to new Guids, and most queries filter on them, so rows left by other tests of the
 * collection stay out of the counts. Timestamps are offsets from one fixed midnight, so the
 * expected windows and orderings can be traced by hour.
 */
using Jalrinix.StandardWork.DeviceInspectResults;
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.DeviceResults;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.Result;
using Jalrinix.StandardWork.InspectItemResults;

namespace Jalrinix.StandardWork.Tests;

[Collection(nameof(StandardWorkCollection))]
public class DeviceAndItemResultTests(StandardWorkFixture fixture)
{
    /// <summary>
    /// Midnight, so a time of Day.AddHours(n) has Hour equal to n, which the Hours helper further
    /// down relies on.
    /// </summary>
    private static readonly DateTime Day = new(2026, 4, 1);

    /// <summary>Three results of one device, created an hour apart: status 1, 0 and 2; the first two of one work result.</summary>
    private async Task<DeviceInspectResult[]> SeedDeviceResultsAsync()
    {
        var deviceId = Guid.NewGuid();
        var identity = Guid.NewGuid();
        // Index i gives r[i] at Day+1h, +2h and +3h. Only r[1] is Abnormal. Only r[0] has
        // CreatorId, set to the device id itself, so a userId filter can pick it out. Each token
        // is new because the database refuses a repeated token.
        var results = new[] { 1, 0, 2 }.Select((status, i) => new DeviceInspectResult
        {
            DeviceId = deviceId, WorkResultIdentity = i < 2 ? identity : Guid.NewGuid(), Status = status,
            ResultStatus = i == 1 ? ResultStatus.Abnormal : ResultStatus.Normal, Token = Guid.NewGuid().ToString(),
            CreationTime = Day.AddHours(i + 1), CreatorId = i == 0 ? deviceId : null
        }).ToArray();
        await fixture.SeedAsync(results);
        return results;
    }

    private static Guid[] Ids(IEnumerable<DeviceInspectResult> results) => results.Select(x => x.Id).ToArray();

    [Fact]
    public async Task Device_results_are_found_counted_listed_and_read_as_history()
    {
        var r = await SeedDeviceResultsAsync();
        var (deviceId, identity) = (r[0].DeviceId, r[0].WorkResultIdentity);
        var repository = fixture.Get<IDeviceInspectResultRepository>();

        // r[2] is the only row of the device under its own identity, so the pair picks exactly it.
        Assert.Equal(r[2].Id, (await repository.FindAsync(deviceId, r[2].WorkResultIdentity)).Id);
        // Order is not part of the expectation, so both sides are put in creation order before
        // they are compared.
        Assert.Equal(Ids(r[..2]), Ids((await repository.GetListByResultAsync(identity)).OrderBy(x => x.CreationTime)));
        // Statuses 1 and 2 count as history, so r[1] with status 0 drops out, leaving r[0] and
        // r[2].
        Assert.Equal(Ids(r.Where(x => x.Status > 0)), Ids((await repository.DeviceHistoryDataAsync(deviceId)).OrderBy(x => x.CreationTime)));
        // The window ends at Day+3h, exactly r[2]'s creation time, and r[2] is returned, so the
        // end bound is inclusive. r[1], created at the window's start, is left out anyway by its
        // status 0.
        Assert.Equal(Ids(r[2..]), Ids(await repository.DeviceHistoryDataAsync(deviceId, Day.AddHours(2), Day.AddHours(3))));
        Assert.Equal(r[2].Id, (await repository.FindLastAsync(deviceId))!.Id);
        // The read-only list comes back newest first: r[2], r[1], r[0].
        Assert.Equal(Ids(r.Reverse()), Ids(await fixture.Get<IDeviceInspectResultReadOnlyRepository>().GetListAsync(deviceId)));
    }

    [Fact]
    public async Task Device_result_count_and_list_share_their_filters()
    {
        var r = await SeedDeviceResultsAsync();
        var deviceId = r[0].DeviceId;
        var repository = fixture.Get<IDeviceInspectResultRepository>();

        // With status left out only r[0], the status 1 row, matches. Passing status 0 on the
        // following lines widens the match to all three.
        Assert.Equal(1, await repository.GetCountAsync(deviceId: deviceId));
        Assert.Equal(Ids(r[..1]), Ids(await repository.GetListAsync(deviceId: deviceId)));
        Assert.Equal(3, await repository.GetCountAsync(deviceId: deviceId, status: 0));
        Assert.Equal(Ids(r), Ids(await repository.GetListAsync(deviceId: deviceId, status: 0)));
        // The default order is creation time, so skipping one and taking one yields r[1].
        Assert.Equal(Ids(r[1..2]), Ids(await repository.GetListAsync(deviceId: deviceId, status: 0, skipCount: 1, maxResultCount: 1)));
        Assert.Equal(Ids(r.Reverse()), Ids(await repository.GetListAsync(deviceId: deviceId, status: 0, sorting: "CreationTime desc")));
        Assert.Equal(Ids(r[1..2]), Ids(await repository.GetListAsync(deviceId: deviceId, status: 0, resultStatus: ResultStatus.Abnormal)));
        // userId is matched against CreatorId, which only r[0] has.
        Assert.Equal(1, await repository.GetCountAsync(deviceId: deviceId, status: 0, userId: deviceId));
        // beginTime Day+2h keeps r[1] and r[2], so the start bound is inclusive.
        Assert.Equal(2, await repository.GetCountAsync(deviceId: deviceId, status: 0, beginTime: Day.AddHours(2)));
        // endTime Day+2h keeps r[0] and r[1], so the end bound is inclusive as well.
        Assert.Equal(Ids(r[..2]), Ids(await repository.GetListAsync(deviceId: deviceId, status: 0, endTime: Day.AddHours(2))));
    }

    [Fact]
    public async Task Device_result_statistics_are_found_by_result_identity_and_device()
    {
        var r = await SeedDeviceResultsAsync();
        // One statistics row per result, carrying only the result id and device id, so the two
        // rows found by work result identity below can only be matched through r[0] and r[1].
        var statistics = r.Select(x => new DeviceResultStatistics { DeviceResultId = x.Id, DeviceId = x.DeviceId }).ToArray();
        await fixture.SeedAsync(statistics);
        var repository = fixture.Get<IDeviceResultStatisticsRepository>();

        Assert.Equal(statistics[1].Id, (await repository.FindByResultAsync(r[1].Id)).Id);
        Assert.Equal(2, (await repository.GetByWorkResultIdentityAsync(r[0].WorkResultIdentity)).Count);
        // A new Guid as the second argument still yields all three rows of the device.
        Assert.Equal(3, (await repository.GetListAsync(r[0].DeviceId, Guid.NewGuid())).Count);
        // With no arguments the list is expected to be empty, not to hold every statistics row.
        Assert.Empty(await repository.GetListAsync());
        Assert.Equal(3, (await repository.GetListbyDeviceAsync(r[0].DeviceId)).Count);
    }

    [Fact]
    public async Task Item_details_are_inserted_in_a_batch_and_found_with_their_device_detail()
    {
        var details = fixture.Get<IDeviceInspectDetailRepository>();
        // The returned entity carries the id assigned on insert, which the two item details then
        // use as AssetId.
        var device = await details.InsertAsync(new DeviceInspectDetail { AssetName = "Pump", AssetOption = "A" });
        await fixture.Get<IInspectItemDetailRepository>().BatchInsertAsync(new[]
        {
            new InspectItemDetail { AssetId = device.Id }, new InspectItemDetail { AssetId = device.Id }
        });

        // Each lookup uses a repository from a new scope, so the two item details must come from
        // the query itself, not from entities an earlier context already tracks.
        Assert.Equal(2, (await fixture.Get<IDeviceInspectDetailRepository>().FindById(device.Id)).InspectItemDetails.Count);
        Assert.Equal(2, (await fixture.Get<IDeviceInspectDetailRepository>().FindAsync(device.Id)).InspectItemDetails.Count);
        // Passing false leaves the item details unloaded, so the collection stays empty.
        Assert.Empty((await fixture.Get<IDeviceInspectDetailRepository>().FindAsync(device.Id, false)).InspectItemDetails);
    }

    [Fact]
    public async Task Item_results_are_found_counted_listed_and_read_as_history()
    {
        var (workId, deviceId, identity, itemA) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // Rows 0 and 2 share inspect item itemA, rows 0 and 1 share identity, only row 1 has
        // ImportanceLevel "2", and the InspectTime hours are 1, 2 and 3.
        var items = new[] { itemA, Guid.NewGuid(), itemA }.Select((item, i) => new InspectItemResult
        {
            WorkId = workId, DeviceId = deviceId, InspectItemId = item, WorkResultIdentity = i < 2 ? identity : Guid.NewGuid(),
            ImportanceLevel = i == 1 ? "2" : "0", InspectTime = Day.AddHours(i + 1), Token = Guid.NewGuid().ToString()
        }).ToArray();
        await fixture.SeedAsync(items);
        var repository = fixture.Get<IInspectItemResultRepository>();
        int[] Hours(IEnumerable<InspectItemResult> results) => results.Select(x => x.InspectTime.Hour).ToArray();

        // itemA with identity matches only row 0, because row 2 has itemA under another identity.
        Assert.Equal(items[0].Id, (await repository.FindAsync(itemA, identity)).Id);
        Assert.Equal(2, await repository.GetCountAsync(identity));
        Assert.Equal(3, await repository.GetCountAsync(workId: workId));
        // The "exceptions" filter keeps only row 1, the sole row with ImportanceLevel "2".
        Assert.Equal(1, await repository.GetCountAsync(workId: workId, filter: "exceptions"));
        // The default order is ascending InspectTime.
        Assert.Equal(new[] { 1, 2, 3 }, Hours(await repository.GetListAsync(workId: workId)));
        Assert.Equal(new[] { 3 }, Hours(await repository.GetListAsync(workId: workId, sorting: "InspectTime desc", maxResultCount: 1)));
        // deviceId and itemA together give rows 0 and 2, hours 1 and 3.
        Assert.Equal(new[] { 1, 3 }, Hours(await repository.GetListAsync(deviceId: deviceId, inspectItemId: itemA)));
        Assert.Equal(new[] { 2 }, Hours(await repository.GetListAsync(workId: workId, filter: "exceptions")));
        Assert.Equal(2, (await repository.GetListByResultAsync(identity)).Count);
        Assert.Equal(2, (await repository.GetListbyDeviceIdAsync(deviceId, identity)).Count);
        // The rows at exactly Day+1h and Day+3h are not returned. Only hour 2 comes back, and it
        // is also the only ImportanceLevel "2" row.
        Assert.Equal(new[] { 2 }, Hours(await repository.GetHistoryDataAsync(workId, Day.AddHours(1), Day.AddHours(3))));
        // Without a window all three rows of the device come back, while the windowed call next
        // keeps only hour 2.
        Assert.Equal(3, (await repository.GetListbyDeviceAsync(deviceId)).Count);
        Assert.Equal(new[] { 2 }, Hours(await repository.GetListbyDeviceAsync(deviceId, Day.AddHours(1), Day.AddHours(3))));
        Assert.Equal(2, (await repository.GetListbyIdentityAsync(identity, workId, deviceId)).Count);
        // A new work id with the shared identity finds nothing.
        Assert.Empty(await repository.GetListbyIdentityAsync(identity, Guid.NewGuid()));
        // The read-only list is newest first, and with 0 and 2 it gives hours 3 and 2.
        Assert.Equal(new[] { 3, 2 }, Hours(await fixture.Get<IInspectItemResultReadOnlyRepository>().GetListAsync(deviceId, 0, 2)));
        // Passing 2 alone leaves only the oldest row, hour 1, so this argument skips the two
        // newest.
        Assert.Equal(new[] { 1 }, Hours(await fixture.Get<IInspectItemResultReadOnlyRepository>().GetListAsync(deviceId, 2)));
    }

    [Fact]
    public async Task Item_result_records_are_found_by_item_and_result_by_name_and_day_and_by_names_in_a_window()
    {
        var (itemId, identity) = (Guid.NewGuid(), Guid.NewGuid());
        var names = new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
        // A distinct midnight. The names[0] record sits at 10:00 on it, and the two names[1]
        // records lie one and two days later.
        var start = new DateTime(2025, 5, 1);
        await fixture.SeedAsync(
            new InspectItemResultRecord { InspectItemId = itemId, WorkResultIdentity = identity, InspectItemName = names[0], InspectTime = start.AddHours(10) },
            new InspectItemResultRecord { InspectItemName = names[1], InspectTime = start.AddDays(1) },
            new InspectItemResultRecord { InspectItemName = names[1], InspectTime = start.AddDays(2) });
        var repository = fixture.Get<IInspectItemResultRecordRepository>();

        Assert.Equal(names[0], (await repository.FindAsync(itemId, identity)).InspectItemName);
        Assert.Null(await repository.FindAsync(itemId, Guid.NewGuid()));
        // 23:00 on the same day still finds the 10:00 record, so the lookup matches by calendar
        // day rather than by exact time.
        Assert.Equal(names[0], (await repository.FindAsync(names[0], start.AddHours(23))).InspectItemName);
        // Midnight of the next day already misses it.
        Assert.Null(await repository.FindAsync(names[0], start.AddDays(1)));
        // The later time is passed first here. The window from 10:00 to the next midnight takes
        // the names[0] record at +10h and the names[1] record at +1 day, both lying on a bound,
        // and drops the one at +2 days.
        Assert.Equal(2, (await repository.GetListByNamesAsync(start.AddDays(1), start.AddHours(10), names.ToList())).Count);
        // A null name list applies no name filter, giving all three records within the two days.
        Assert.Equal(3, (await repository.GetListByNamesAsync(start.AddDays(2), start, null)).Count);
        // An empty list matches nothing, unlike null.
        Assert.Empty(await repository.GetListByNamesAsync(start.AddDays(2), start, new List<string>()));
    }
}

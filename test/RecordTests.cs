/*
 * Checks the inspect-result, warning-record, repair-note, work-group and work-record repositories
 * on the shared database. The tests seed rows keyed to fresh Guids or to a unique name prefix.
 * They query through repositories from new scopes and compare which rows come back, in what order,
 * and with which related rows loaded.
 */
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.InspectResults;
using Jalrinix.StandardWork.Exec.Inspects;
using Jalrinix.StandardWork.InspectItemResults;
using Jalrinix.StandardWork.InspectResults;
using Jalrinix.StandardWork.WorkDesign.Works;
using Jalrinix.StandardWork.Works;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Tests;

[Collection(nameof(StandardWorkCollection))]
public class RecordTests(StandardWorkFixture fixture)
{
    [Fact]
    public async Task Inspect_results_are_filtered_sorted_paged_and_carry_their_file_tokens()
    {
        var (workId, deviceId, itemId, identity) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var start = new DateTime(2026, 5, 1);
        // The texts follow creation order b, a, c, an hour apart. Only "a" is a Reply, only "b"
        // has the inspect item, and "c" is on another device.
        var results = new[] { "b", "a", "c" }.Select((text, i) => new InspectResult
        {
            WorkId = workId, DeviceId = i == 2 ? Guid.NewGuid() : deviceId, InspectItemId = i == 0 ? itemId : null,
            WorkResultIdentity = identity, NoteType = i == 1 ? NoteType.Reply : NoteType.Insert, Text = text,
            CreationTime = start.AddHours(i)
        }).ToArray();
        // "photo" is saved with "b" through its collection, while "voice" further down is inserted
        // on its own for "a", so both ways of storing a token are read back.
        results[0].FileTokens.Add(new InspectResultFileToken { FileToken = "photo" });
        await fixture.SeedAsync(results);
        await fixture.Get<IRepository<InspectResultFileToken>>()
            .InsertAsync(new InspectResultFileToken { FileToken = "voice", InspectResultId = results[1].Id });
        var repository = fixture.Get<IInspectResultRepository>();
        string Texts(IEnumerable<InspectResult> list) => string.Concat(list.Select(x => x.Text));

        var list = await repository.GetListAsync(workId);
        // Creation order gives "bac", and list[0] is "b" with its single token loaded.
        Assert.Equal("bac", Texts(list));
        Assert.Equal("photo", Assert.Single(list[0].FileTokens).FileToken);
        Assert.Equal("abc", Texts(await repository.GetListAsync(workId, sorting: "Text")));
        // The Insert notes are "b" and "c".
        Assert.Equal("bc", Texts(await repository.GetListAsync(workId, type: NoteType.Insert)));
        // Skipping one and taking one in creation order gives "a".
        Assert.Equal("a", Texts(await repository.GetListAsync(workId, maxResultCount: 1, skipCount: 1)));
        // "c" is on another device, leaving two.
        Assert.Equal(2, await repository.GetCountAsync(workId, deviceId));
        Assert.Equal(1, await repository.GetCountAsync(workId, inspectItemId: itemId));
        // "photo" and "voice" together make two tokens across the identity's results.
        Assert.Equal(2, (await repository.GetListByResultAsync(identity)).Sum(x => x.FileTokens.Count));
        Assert.Equal("b", (await repository.FindAsync(identity, workId, deviceId, itemId)).Text);
        // With noteType left out only the Insert notes "b" and "c" come back. Their order is not
        // part of the expectation, so the test sorts them.
        Assert.Equal("bc", Texts((await repository.FindListbyIdAsync(identity)).OrderBy(x => x.Text)));
        Assert.Equal("a", Texts(await repository.FindListbyIdAsync(identity, noteType: NoteType.Reply)));
        Assert.Equal(3, (await repository.GetListAllByWorkAsync(new[] { workId })).Count);
        // An empty array of work ids gives an empty list.
        Assert.Empty(await repository.GetListAllByWorkAsync(Array.Empty<Guid>()));
    }

    [Fact]
    public async Task Warning_records_and_repair_notes_are_stored_and_read_back()
    {
        var warning = await fixture.Get<IWarningRecordRepository>()
            .InsertAsync(new WarningRecord { DeviceName = "Pump", Content = "Too hot", Status = 1 });
        var note = await fixture.Get<IInspectItemEventRepairNoteRepository>()
            .InsertAsync(new InspectItemEventRepairNote { UserId = Guid.NewGuid() });

        Assert.Equal("Too hot", (await fixture.Get<IWarningRecordRepository>().GetAsync(warning.Id)).Content);
        Assert.Equal(note.UserId, (await fixture.Get<IInspectItemEventRepairNoteRepository>().FindAsync(note.Id)).UserId);
    }

    [Fact]
    public async Task Work_groups_are_found_by_name_and_listed_in_sorted_pages()
    {
        var prefix = Guid.NewGuid().ToString();
        // The names carry a new prefix so only this test's groups count. Names filters to that
        // prefix and keeps each name's last letter.
        await fixture.SeedAsync(new[] { "b", "a", "c" }.Select(x => new WorkGroup { Name = prefix + x }).ToArray<object>());
        var repository = fixture.Get<IWorkGroupRepository>();
        async Task<string> Names(string sorting) =>
            string.Concat((await repository.GetWorkGroupListAsync(sorting)).Where(x => x.Name.StartsWith(prefix)).Select(x => x.Name[^1]));

        Assert.NotNull(await repository.GetByNameAsync(prefix + "a"));
        // A null sorting gives ascending names.
        Assert.Equal("abc", await Names(null));
        Assert.Equal("cba", await Names("Name desc"));
        Assert.Single(await repository.GetWorkGroupListAsync(maxResultCount: 1, skipCount: 1));
    }

    [Fact]
    public async Task Work_records_are_found_by_token_and_counted_and_paged_within_a_window()
    {
        var work = WorkTests.NewWork("Round", null, "1.0");
        await fixture.SeedAsync(work);
        var start = new DateTime(2024, 6, 1);
        // Offsets 1, 0, 2 make records[0] span 1–2h, records[1] span 0–1h and records[2] span 2–3h
        // after start, so seeding order differs from time order.
        var records = new[] { 1, 0, 2 }.Select(x => new WorkRecord
        {
            WorkId = work.Id, Token = Guid.NewGuid().ToString(), BeginTime = start.AddHours(x), EndTime = start.AddHours(x + 1)
        }).ToArray();
        await fixture.SeedAsync(records);
        var repository = fixture.Get<IWorkRecordRepository>();

        Assert.Equal(records[1].Id, (await repository.FindAsync(records[1].Token))!.Id);
        // The 0–2h window counts records[1] and records[0]. records[2], which starts at 2h and
        // ends at 3h, is not counted.
        Assert.Equal(2, await repository.GetCountAsync(start, start.AddHours(2)));
        var page = await repository.GetListAsync(start, start.AddHours(3), includeDetails: true, skipCount: 1, maxResultCount: 1);
        // In begin-time order the window holds records[1], records[0], records[2], and skipping
        // one gives records[0], as expected here.
        Assert.Equal(records[0].Id, Assert.Single(page).Id);
        Assert.Single(page[0].Work.Details);
        // Without includeDetails, and on a new context where nothing is tracked, Work stays null.
        Assert.Null((await fixture.Get<IWorkRecordRepository>().GetListAsync(start, start.AddHours(3)))[0].Work);
        // The unknown id is ignored, leaving two records.
        Assert.Equal(2, (await repository.GetListAllAsync(records[0].Id, records[2].Id, Guid.NewGuid())).Count);
    }
}

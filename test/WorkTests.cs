/*
 * Tests of the work repository on the shared fixture, plus NewWork, the factory WorkResultTests
 * also uses to build works. One test seeds a work with two versions, task groups and tasks and
 * checks lookups and per-version counts. Another seeds seven works of one creator to check filters
 * and paging, and the last checks that missing works read as null and that cancellation
 * propagates.
 */
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Jalrinix.StandardWork.WorkDesign.Tasks;
using Jalrinix.StandardWork.WorkDesign.Works;

namespace Jalrinix.StandardWork.Tests;

[Collection(nameof(StandardWorkCollection))]
public class WorkTests(StandardWorkFixture fixture)
{
    /// <summary>
    /// Versions become details numbered from 1 in the given order; no versions means no details,
    /// and a null unit gets a fresh id.
    /// </summary>
    public static Work NewWork(string title = "Round", Guid? organizationUnitId = null, params string[] versions)
    {
        var work = new Work { Title = title, OrganizationUnitId = organizationUnitId ?? Guid.NewGuid() };
        for (var i = 0; i < versions.Length; i++)
        {
            work.Details.Add(new WorkDetail { Version = versions[i], VersionNumber = i + 1 });
        }

        return work;
    }

    [Fact]
    public async Task Work_is_found_with_its_details_current_version_users_and_counts()
    {
        var userId = Guid.NewGuid();
        var work = NewWork("Boiler round", null, "1.0", "1.1");
        work.Users.Add(new WorkUser { UserId = userId });
        await fixture.SeedAsync(work);
        // One group for version 1.0 and two for 1.1; the tasks below put one task in each of the
        // first two groups and two in the third.
        var groups = new[] { "1.0", "1.1", "1.1" }
            .Select(v => new WorkTaskGroup { WorkId = work.Id, WorkVersion = v, DeviceName = "Pump" }).ToArray();
        await fixture.SeedAsync(groups);
        await fixture.SeedAsync(new WorkTask { TaskGroupId = groups[0].Id }, new WorkTask { TaskGroupId = groups[1].Id },
            new WorkTask { TaskGroupId = groups[2].Id }, new WorkTask { TaskGroupId = groups[2].Id });

        var works = fixture.Get<IWorkRepository>();
        Assert.Equal(work.Id, (await works.FindByTitleAsync(work.OrganizationUnitId, "Boiler round"))!.Id);
        var found = await works.FindWithDetailsAsync(work.Id);
        Assert.Equal(2, found!.Details.Count);
        Assert.Equal(userId, Assert.Single(found.Users).UserId);
        // The current version is "1.1", the detail with VersionNumber 2.
        Assert.Equal("1.1", (await fixture.Get<IWorkRepository>().GetAsync(work.Id))!.CurrentVersion!.Version);
        // Without a version only the current version's groups count, the two of 1.1; naming "1.0"
        // gives its single group.
        Assert.Equal(2, await works.GetTaskGroupCountAsync(work.Id));
        Assert.Equal(1, await works.GetTaskGroupCountAsync(work.Id, "1.0"));
        // Tasks are counted in current-version groups: one in the first 1.1 group plus two in the
        // second makes 3.
        Assert.Equal(3, await works.GetTaskCountAsync(work.Id));
        Assert.Equal(new[] { userId }, await works.GetUserIdsAsync(work.Id));
        Assert.Equal(2, Assert.Single(await works.GetListByIdsAsync(new[] { work.Id })).Details.Count);
        // The fresh unit holds only this work, so the single entry gives its id, its current
        // version string and that detail's Id.
        var desc = Assert.Single(await works.GetWorkDescListAsync(organizationUnits: new() { work.OrganizationUnitId }));
        Assert.Equal((work.Id, "1.1", found.CurrentVersion!.Id), (desc.Id, desc.Version, desc.VersionId));
    }

    [Fact]
    public async Task Count_and_page_apply_the_same_filters_in_creation_order()
    {
        var creator = Guid.NewGuid();
        var unit = Guid.NewGuid();
        var userId = Guid.NewGuid();
        var start = new DateTime(2026, 1, 1);
        // Titles are the minute offset, so creation order can be read from titles; seeding 3 first
        // shows the list sorts by CreationTime, not by insertion.
        Work Add(int minutes, Guid organizationUnitId, bool isOpen = false, Guid? user = null,
            WorkState state = WorkState.Published, WorkType type = WorkType.Inspection)
        {
            var work = new Work
            {
                Title = minutes.ToString(), OrganizationUnitId = organizationUnitId, IsOpen = isOpen, State = state,
                WorkType = type, CreatorId = creator, CreationTime = start.AddMinutes(minutes)
            };
            if (user.HasValue) work.Users.Add(new WorkUser { UserId = user.Value });
            return work;
        }

        await fixture.SeedAsync(Add(3, unit), Add(1, unit, user: userId), Add(2, unit, user: Guid.NewGuid()),
            Add(4, Guid.NewGuid(), isOpen: true), Add(5, Guid.NewGuid()), Add(6, unit, state: WorkState.Draft),
            Add(7, unit, type: WorkType.Maintenance));
        var works = fixture.Get<IWorkRepository>();

        Assert.Equal(new[] { "1", "2", "3", "6", "7" }, (await works.GetListAsync(creator, new() { unit })).Select(x => x.Title));
        Assert.Equal(new[] { "2", "3" }, (await works.GetListAsync(creator, new() { unit }, skipCount: 1, maxResultCount: 2)).Select(x => x.Title));
        // With userId, Published and withOpened: 1 has the user, 3 and 7 have no users, and 4 is
        // open in another unit; 2 has a different user, 5 is neither in the unit nor open, and 6
        // is a draft.
        Assert.Equal(new[] { "1", "3", "4", "7" }, (await works.GetListAsync(creator, new() { unit }, userId, WorkState.Published, withOpened: true)).Select(x => x.Title));
        Assert.Equal(4, await works.GetCountAsync(creator, new() { unit }, userId, WorkState.Published, withOpened: true));
        // Without a unit filter the work type alone picks 7; the fresh creator makes the total
        // count exactly 7.
        Assert.Equal(new[] { "7" }, (await works.GetListAsync(creator, workType: WorkType.Maintenance)).Select(x => x.Title));
        Assert.Equal(7, await works.GetCountAsync(creator));
        // There is no state filter here, so draft 6 joins 1, 3, 4 and 7 for five.
        Assert.Equal(5, (await works.GetWorkDescListAsync(creator, new() { unit }, userId, withOpened: true)).Count);
    }

    [Fact]
    public async Task Missing_work_reads_as_null_and_a_cancelled_get_stays_a_cancellation()
    {
        var works = fixture.Get<IWorkRepository>();
        Assert.Null(await works.GetAsync(Guid.NewGuid()));
        Assert.Null(await works.FindWithDetailsAsync(Guid.NewGuid()));
        // User ids of a missing work read as null, not as an empty list.
        Assert.Null(await works.GetUserIdsAsync(Guid.NewGuid()));

        // ThrowsAnyAsync also accepts derived types such as TaskCanceledException; the point is
        // that the already-cancelled token surfaces as an exception rather than as a null result.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
            works.GetAsync(Guid.NewGuid(), true, new CancellationToken(true)));
    }
}

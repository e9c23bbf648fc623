/*
 * Checks the work-design repositories (task groups, tasks, conditions, data lists and task group
 * state categories) and the local user repository on the shared database. Most tests start from
 * SeedGroupAsync and add rows keyed to new ids, so counts and current sort numbers cover only the
 * test's own rows. The asserts fix how version filters, sort-number ranges, paging and the loading
 * of child collections behave.
 */
using Jalrinix.AbpExtensions.Users;
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Jalrinix.StandardWork.WorkDesign.DataTypes;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Jalrinix.StandardWork.WorkDesign.TaskGroupStates;
using Jalrinix.StandardWork.WorkDesign.Tasks;

namespace Jalrinix.StandardWork.Tests;

[Collection(nameof(StandardWorkCollection))]
public class WorkDesignTests(StandardWorkFixture fixture)
{
    /// <summary>A work with versions 1.0 and 1.1 and one task group of version 1.1 on a device.</summary>
    private async Task<WorkTaskGroup> SeedGroupAsync(Guid deviceId = default, int sortNum = 1)
    {
        var work = WorkTests.NewWork("Round", null, "1.0", "1.1");
        await fixture.SeedAsync(work);
        var group = new WorkTaskGroup { WorkId = work.Id, WorkVersion = "1.1", DeviceId = deviceId, DeviceName = "Pump", SortNum = sortNum };
        await fixture.SeedAsync(group);
        return group;
    }

    [Fact]
    public async Task Task_groups_are_found_counted_and_listed_by_sort_number()
    {
        var deviceId = Guid.NewGuid();
        // first has sort 1 under version 1.1. The others add sorts 2 and 3 under 1.1 and sort 4
        // under 2.0, and only sort 2 sits on deviceId.
        var first = await SeedGroupAsync(Guid.NewGuid(), 1);
        var groups = new[] { 2, 3, 4 }.Select(x => new WorkTaskGroup
        {
            WorkId = first.WorkId, WorkVersion = x == 4 ? "2.0" : "1.1", SortNum = x, DeviceName = "Pump",
            DeviceId = x == 2 ? deviceId : Guid.NewGuid()
        }).ToArray();
        await fixture.SeedAsync(groups);
        var repository = fixture.Get<IWorkTaskGroupRepository>();

        Assert.Equal(groups[0].Id, (await repository.FindAsync(first.WorkId, "1.1", deviceId)).Id);
        Assert.Equal(groups[0].Id, (await repository.FindByDeviceAsync(deviceId)).Id);
        // With the version left out the count is 0. With "1.1" it is 3, and with null it covers
        // all four groups, including the 2.0 one.
        Assert.Equal(0, await repository.GetCountAsync(first.WorkId));
        Assert.Equal(3, await repository.GetCountAsync(first.WorkId, "1.1"));
        Assert.Equal(4, await repository.GetCountAsync(first.WorkId, null));
        // The highest sort number under 1.1 is 3, and a work with no groups gives 0.
        Assert.Equal(3, await repository.GetCurrentSortAsync(first.WorkId, "1.1"));
        Assert.Equal(0, await repository.GetCurrentSortAsync(Guid.NewGuid()));
        Assert.Equal(new[] { 1, 2, 3 }, (await repository.GetListAllAsync(first.WorkId, "1.1")).Select(x => x.SortNum));
        // The expected result is sorts 2 and 3 in ascending order, with sort 1 passed over.
        Assert.Equal(new[] { 2, 3 }, (await repository.GetListAsync(first.WorkId, "", 2, 1)).Select(x => x.SortNum));
        // Bounds 2 and 3 both come back, so both ends are inclusive here. Order is not part of the
        // expectation, hence Order().
        Assert.Equal(new[] { 2, 3 }, (await repository.GetListBySortNumAsync(first.WorkId, "1.1", 2, 3)).Select(x => x.SortNum).Order());
    }

    [Fact]
    public async Task Tasks_are_counted_by_work_version_and_listed_with_conditions_and_actions()
    {
        var deviceId = Guid.NewGuid();
        var group = await SeedGroupAsync(deviceId);
        var start = new DateTime(2026, 2, 1);
        // The tasks get sorts 1 and 2 and creation times a minute apart, each with its own inspect
        // item.
        var tasks = Enumerable.Range(1, 2).Select(x => new WorkTask
        {
            TaskGroupId = group.Id, DeviceId = deviceId, InspectItemId = Guid.NewGuid(), SortNum = x, CreationTime = start.AddMinutes(x)
        }).ToArray();
        await fixture.SeedAsync(tasks);
        var condition = new Condition { TaskId = tasks[0].Id, ConditionName = "High" };
        condition.Actions.Add(new ConditionAction { Action = "Notify" });
        condition.Actions.Add(new ConditionAction { Action = "Repair" });
        // tasks[0] gets "High" with two actions and "Low" with none, and tasks[1] gets no
        // condition.
        await fixture.SeedAsync(condition, new Condition { TaskId = tasks[0].Id, ConditionName = "Low" });
        var repository = fixture.Get<IWorkTaskRepository>();

        Assert.Equal(tasks[0].Id, (await repository.GetAsync(group.Id, deviceId, tasks[0].InspectItemId)).Id);
        Assert.Equal(tasks[1].Id, (await repository.FindByGroupAsync(group.Id, tasks[1].InspectItemId)).Id);
        Assert.Equal(2, await repository.GetCountAsync(group.Id));
        Assert.Equal(0, await repository.GetCountAsync(group.Id, Guid.NewGuid()));
        // Counting by work reaches the tasks through their group, which is under version 1.1, so
        // asking for "1.0" next gives 0.
        Assert.Equal(2, await repository.GetCountByWorkAsync(group.WorkId, deviceId));
        Assert.Equal(0, await repository.GetCountByWorkAsync(group.WorkId, deviceId, "1.0"));
        Assert.Equal(0, await repository.GetCountByWorkAsync(Guid.NewGuid(), deviceId));
        // The highest task sort is 2, and an unknown group gives 0.
        Assert.Equal(2, await repository.GetCurrentSortAsync(group.Id));
        Assert.Equal(0, await repository.GetCurrentSortAsync(Guid.NewGuid()));
        // With bounds 1 and 2 only the sort-2 task comes back, so the lower bound is exclusive
        // here, unlike the task-group range.
        Assert.Equal(new[] { tasks[1].Id }, (await repository.GetListBySortNumAsync(group.Id, 1, 2)).Select(x => x.Id));

        var all = await repository.GetListAllAsync(group.Id, includeConditions: true);
        // Tasks come back in sort order, and with includeConditions their conditions and the
        // conditions' actions are loaded.
        Assert.Equal(tasks.Select(x => x.Id), all.Select(x => x.Id));
        Assert.Equal(2, all[0].Conditions.Single(x => x.ConditionName == "High").Actions.Count);
        Assert.Empty(all[1].Conditions);
        var page = Assert.Single(await fixture.Get<IWorkTaskRepository>().GetListAsync(group.Id, includeConditions: true, maxResultCount: 1));
        // The one-task page still carries both conditions of tasks[0].
        Assert.Equal(2, page.Conditions.Count);
        Assert.Equal(tasks[1].Id, Assert.Single(await fixture.Get<IWorkTaskRepository>().GetListAsync(group.Id, skipCount: 1, maxResultCount: 1)).Id);
        // On a new context without includeConditions the conditions stay empty, since no tracked
        // entity fills them in.
        Assert.All(await fixture.Get<IWorkTaskRepository>().GetListAllAsync(group.Id), x => Assert.Empty(x.Conditions));
        Assert.Empty((await fixture.Get<IWorkTaskRepository>().GetListAsync(group.Id))[0].Conditions);
    }

    [Fact]
    public async Task Conditions_are_found_with_actions_counted_paged_and_listed_by_sort_range()
    {
        var group = await SeedGroupAsync();
        var task = new WorkTask { TaskGroupId = group.Id };
        await fixture.SeedAsync(task);
        var inspectItemId = Guid.NewGuid();
        // Sorts 1 to 3 go to High, Low and Mid in that order. Only High has the inspect item and
        // an action.
        var conditions = new[] { "High", "Low", "Mid" }.Select((x, i) => new Condition
        {
            TaskId = task.Id, ConditionName = x, SortNum = i + 1, InspectItemId = i == 0 ? inspectItemId : null
        }).ToArray();
        conditions[0].Actions.Add(new ConditionAction { Action = "Notify" });
        await fixture.SeedAsync(conditions);
        var repository = fixture.Get<IConditionRepository>();

        // The lookup by name and task also loads the condition's actions.
        Assert.Single((await repository.FindAsync("High", task.Id)).Actions);
        // A third argument that matches nothing gives null.
        Assert.Null(await repository.FindAsync("High", task.Id, Guid.NewGuid()));
        Assert.Equal(3, await repository.GetCountAsync(task.Id));
        Assert.Equal(1, await repository.GetCountAsync(task.Id, inspectItemId));
        Assert.Equal(3, await repository.GetCurrentSortAsync(task.Id));
        Assert.Equal(0, await repository.GetCurrentSortAsync(Guid.NewGuid()));
        // Skipping one and taking two by sort number gives Low and Mid.
        Assert.Equal(new[] { "Low", "Mid" }, (await repository.GetListAsync(task.Id, maxResultCount: 2, skipCount: 1)).Select(x => x.ConditionName));
        // Bounds 1 and 3 give sorts 2 and 3, so the lower bound is exclusive and the upper one
        // inclusive, as with tasks.
        Assert.Equal(new[] { "Low", "Mid" }, (await repository.GetListBySortAsync(task.Id, 1, 3)).Select(x => x.ConditionName).Order());
    }

    [Fact]
    public async Task Data_list_is_found_by_name_with_its_items()
    {
        // A new name keeps the lookup from hitting lists seeded by other tests.
        var name = Guid.NewGuid().ToString();
        var list = new DataList { Name = name };
        list.Items.Add(new DataListItem { Name = "On", Value = "1" });
        list.Items.Add(new DataListItem { Name = "Off", Value = "0" });
        await fixture.SeedAsync(list);

        // Item order is not part of the expectation, so the names are sorted, putting "Off" before
        // "On".
        Assert.Equal(new[] { "Off", "On" }, (await fixture.Get<IDataListRepository>().FindAsync(name)).Items.Select(x => x.Name).Order());
    }

    [Fact]
    public async Task Task_group_state_categories_are_found_with_items_and_listed_with_or_without_them()
    {
        var name = Guid.NewGuid().ToString();
        var category = new TaskGroupStateCategory { Name = name };
        category.Items.Add(new TaskGroupState { Name = "Running", Value = "1", IsDefault = true });
        await fixture.SeedAsync(category);

        Assert.Single((await fixture.Get<ITaskGroupStateCategoryRepository>().FindAsync(category.Id)).Items);
        Assert.Single((await fixture.Get<ITaskGroupStateCategoryRepository>().FindAsync(name)).Items);
        // includeDetails true loads the state items, while false leaves them empty for the same
        // category.
        Assert.Single((await fixture.Get<ITaskGroupStateCategoryRepository>().GetListAsync(includeDetails: true)).Single(x => x.Id == category.Id).Items);
        Assert.Empty((await fixture.Get<ITaskGroupStateCategoryRepository>().GetListAsync(includeDetails: false)).Single(x => x.Id == category.Id).Items);
        // With includeDetails left out, each returned category is expected to carry its items.
        Assert.All(await fixture.Get<ITaskGroupStateCategoryRepository>().GetListAsync(maxResultCount: 1), x => Assert.NotEmpty(x.Items));
    }

    [Fact]
    public async Task Local_users_are_stored_and_read_back()
    {
        var id = Guid.NewGuid();
        // Name is set apart from the constructor, which takes only the id and user name.
        await fixture.Get<IJalrizoUserRepository>().InsertAsync(new JalrizoUser(id, "inspector") { Name = "Inspector" });

        Assert.Equal("Inspector", (await fixture.Get<IJalrizoUserRepository>().FindAsync(id)).Name);
    }
}

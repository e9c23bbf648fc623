/*
 * Builds the Entity Framework Core model for the standard-work tables through one ModelBuilder
 * extension method that registers every entity in a fixed sequence. Each entity block picks a
 * table name, applies ABP auditing and tenant conventions, declares relationships and keys, and
 * pins column names, types and indexes. Design tables such as works, task groups, tasks,
 * conditions and data lists take their schema from a caller-adjustable options object. Execution,
 * statistics and warning tables take both prefix and schema from ExecDbProperties. Several result
 * tables carry WorkResultIdentity, WorkId, DeviceId or InspectItemId as plain indexed columns with
 * no declared foreign key, so their rows are matched by value.
 */
using System;
using Jalrinix.AbpExtensions.Users.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec;
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.InspectResults;
using Jalrinix.StandardWork.Exec.Result;
using Jalrinix.StandardWork.Exec.Statistics;
using Jalrinix.StandardWork.Exec.WorkAudits;
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.InspectResults;
using Jalrinix.StandardWork.WorkDesign;
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Jalrinix.StandardWork.WorkDesign.DataTypes;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Jalrinix.StandardWork.WorkDesign.TaskGroupStates;
using Jalrinix.StandardWork.WorkDesign.Tasks;
using Jalrinix.StandardWork.WorkDesign.Works;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace Jalrinix.StandardWork.EntityFrameworkCore;

/// <summary>
/// Static holder for the extension with no state of its own, so the resulting model depends only on
/// the options and the static DbProperties values read during the call.
/// </summary>
public static class StandardWorkDbContextModelCreatingExtensions
{
    /// <summary>
    /// optionsAction runs once, after the defaults are built and before any entity is configured.
    /// Passing null keeps the defaults taken from StandardWorkDbProperties.
    /// </summary>
    public static void ConfigureStandardWork(
        this ModelBuilder builder,
        Action<StandardWorkModelBuilderConfigurationOptions>? optionsAction = null)
    {
        // A null builder throws ArgumentNullException here, before options are built or the
        // callback runs.
        Check.NotNull(builder, nameof(builder));

        // The design-table blocks below read only options.Schema; their table prefixes come from
        // WorkDesignDbProperties, and the exec tables use ExecDbProperties for both prefix and
        // schema.
        var options = new StandardWorkModelBuilderConfigurationOptions(
            StandardWorkDbProperties.DbTablePrefix,
            StandardWorkDbProperties.DbSchema
        );

        // The callback may change the options in place, and because it runs before the first
        // Entity call, every block that reads options.Schema sees the change. A null callback is
        // skipped.
        optionsAction?.Invoke(options);

        //------------------------------------------------------------
        // JalrizoUsers
        //------------------------------------------------------------
        builder.ConfigJalrizoUsers(WorkDesignDbProperties.DbTablePrefix, "JalrizoUsers");

        //------------------------------------------------------------
        // WorkDesign Entities
        //------------------------------------------------------------
        builder.Entity<Work>(b =>
        {
            // Works is the root of the design tree: WorkDetail, WorkUser, WorkAuditor and
            // WorkAuditedLog rows all point back to it through WorkId.
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "Works", options.Schema);
            // Maps ABP's full-audit columns (creation, modification, soft delete) plus the
            // aggregate-root columns, namely the concurrency stamp and extra properties.
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            // Each child collection uses WithOne() with no navigation on the child, so child
            // classes need only a WorkId property; the four relationships share that column name
            // but live in separate tables.
            b.HasMany(x => x.Users).WithOne().HasForeignKey(x => x.WorkId);
            b.HasMany(x => x.Auditors).WithOne().HasForeignKey(x => x.WorkId);
            b.HasMany(x => x.Details).WithOne().HasForeignKey(x => x.WorkId);
            b.HasMany(x => x.AuditedLogs).WithOne().HasForeignKey(x => x.WorkId);

            // Column names are pinned with nameof, so renaming a property renames its column and
            // needs a migration. Title is sized at 1024 characters and Description at 4096.
            b.Property(x => x.Title).HasMaxLength(1024).HasColumnName(nameof(Work.Title));
            b.Property(x => x.Description).HasMaxLength(4096).HasColumnName(nameof(Work.Description));
            b.Property(x => x.State).HasColumnName(nameof(Work.State));
            b.Property(x => x.OrganizationUnitId).HasColumnName(nameof(Work.OrganizationUnitId));

            // Both indexes are non-unique, so two works may share a title.
            b.HasIndex(x => x.CreationTime);
            b.HasIndex(x => x.Title);
        });

        builder.Entity<WorkRecord>(b =>
        {
            // Mapped by convention only, so ABP configures whichever auditing interfaces the
            // WorkRecord class implements.
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "WorkRecords", options.Schema);
            b.ConfigureByConvention();

            // The Work navigation is one-way. WithMany() gives Work no collection of records,
            // which keeps this link separate from the four collections configured on Work.
            b.HasOne(x => x.Work).WithMany().HasForeignKey(x => x.WorkId);
            // Unique Token: the database rejects a second record with an existing token, so a
            // lookup by token returns at most one row.
            b.HasIndex(x => x.Token).IsUnique();
        });

        builder.Entity<WorkDetail>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "WorkDetails", options.Schema);
            // ConfigureFullAudited without the aggregate-root part gives details audit and
            // soft-delete columns but no concurrency stamp or extra properties.
            b.ConfigureFullAudited();
            b.ConfigureMultiTenant();

            b.Property(x => x.Sign).HasColumnName(nameof(WorkDetail.Sign));
            b.Property(x => x.Version).HasColumnName(nameof(WorkDetail.Version));
            b.Property(x => x.VersionNumber).HasColumnName(nameof(WorkDetail.VersionNumber));
            b.Property(x => x.Pod).HasColumnName(nameof(WorkDetail.Pod));
            b.Property(x => x.Visible).HasColumnName(nameof(WorkDetail.Visible));
            b.Property(x => x.NeedLock).HasColumnName(nameof(WorkDetail.NeedLock));
            b.Property(x => x.AllowPartialTransmission).HasColumnName(nameof(WorkDetail.AllowPartialTransmission));
            b.Property(x => x.LastVersion).HasColumnName(nameof(WorkDetail.LastVersion));
            b.Property(x => x.Request).HasColumnName(nameof(WorkDetail.Request));

            b.HasIndex(x => x.CreationTime);
            // The Version index is non-unique, so several details may share a version value.
            b.HasIndex(x => x.Version);
        });

        builder.Entity<WorkUser>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "WorkUsers", options.Schema);
            b.ConfigureMultiTenant();
            b.Property(x => x.UserId).HasColumnName(nameof(WorkUser.UserId));
            // Composite key (UserId, WorkId): a user is listed at most once per work. The WorkId
            // half is the foreign key declared on Work.Users.
            b.HasKey(x => new { x.UserId, x.WorkId });
        });

        builder.Entity<WorkAuditor>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "WorkAuditors", options.Schema);
            b.ConfigureMultiTenant();
            b.Property(x => x.UserId).HasColumnName(nameof(WorkAuditor.UserId));
            // Same shape as WorkUsers but in a separate table, so one user can be both a member
            // and an auditor of the same work.
            b.HasKey(x => new { x.UserId, x.WorkId });
        });

        builder.Entity<WorkAuditedLog>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "WorkAuditedLogs", options.Schema);
            b.ConfigureMultiTenant();
            // Maps only creation time and a required creator, so log entries carry no modification
            // or deletion tracking.
            b.ConfigureCreationTime();
            b.ConfigureMustHaveCreator();
            b.Property(x => x.WorkId).HasColumnName(nameof(WorkAuditedLog.WorkId));
            b.Property(x => x.Version).HasColumnName(nameof(WorkAuditedLog.Version));
            b.HasIndex(x => x.CreationTime);
        });

        builder.Entity<TaskGroupStateCategory>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "TaskGroupStateCategories", options.Schema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            // Required link: every state row needs a CategoryId. By EF Core's default for required
            // relationships, a hard delete of a category cascades to its states.
            b.HasMany(x => x.Items)
                .WithOne()
                .HasForeignKey(x => x.CategoryId)
                .IsRequired();

            b.Property(x => x.Name).HasColumnName(nameof(TaskGroupStateCategory.Name));
            b.HasIndex(x => x.CreationTime);
        });

        builder.Entity<TaskGroupState>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "TaskGroupStates", options.Schema);
            b.ConfigureMultiTenant();
            b.Property(x => x.Name).HasColumnName(nameof(TaskGroupState.Name));
            b.Property(x => x.Value).HasColumnName(nameof(TaskGroupState.Value));
            b.Property(x => x.IsDefault).HasColumnName(nameof(TaskGroupState.IsDefault));
            // CategoryId is the foreign key from TaskGroupStateCategory.Items, and this index
            // serves loading one category's states.
            b.HasIndex(x => x.CategoryId);
        });

        builder.Entity<WorkTaskGroup>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "TaskGroups", options.Schema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            // The generic HasOne<Work>() leaves navigations off both sides, so WorkId is a bare
            // foreign key that must match an existing work when set.
            b.HasOne<Work>()
                .WithMany()
                .HasForeignKey(x => x.WorkId);

            b.Property(x => x.DeviceId).HasColumnName(nameof(WorkTaskGroup.DeviceId));
            // DeviceName and WorkVersion are required columns, so the database rejects a group
            // saved with either one null.
            b.Property(x => x.DeviceName).HasColumnName(nameof(WorkTaskGroup.DeviceName)).IsRequired();
            b.Property(x => x.WorkId).HasColumnName(nameof(WorkTaskGroup.WorkId));
            b.Property(x => x.WorkVersion).HasColumnName(nameof(WorkTaskGroup.WorkVersion)).IsRequired();
            b.Property(x => x.SortNum).HasColumnName(nameof(WorkTaskGroup.SortNum));
            b.Property(x => x.TaskGroupName).HasColumnName(nameof(WorkTaskGroup.TaskGroupName));

            b.HasIndex(x => x.CreationTime);
            b.HasIndex(x => x.WorkId);
            b.HasIndex(x => x.DeviceId);
        });

        // WorkTask
        builder.Entity<WorkTask>(b =>
        {
            // Tasks hang off task groups through TaskGroupId and own their conditions; DeviceId is
            // also stored on each task and indexed below.
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "Tasks", options.Schema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            // The TaskGroup navigation is one-way: WorkTaskGroup gets no Tasks collection, so the
            // tasks of a group are queried by TaskGroupId.
            b.HasOne(x => x.TaskGroup).WithMany().HasForeignKey(x => x.TaskGroupId);
            // Conditions reference their task by TaskId and load through Conditions. The Condition
            // mapping declares the same link from the other side with the same key.
            b.HasMany(x => x.Conditions).WithOne().HasForeignKey(x => x.TaskId);

            b.Property(x => x.DeviceId).HasColumnName(nameof(WorkTask.DeviceId));
            b.Property(x => x.DataListId).HasColumnName(nameof(WorkTask.DataListId));
            b.Property(x => x.ValueNullWarning).HasColumnName(nameof(WorkTask.ValueNullWarning));
            b.Property(x => x.HaveToExecute).HasColumnName(nameof(WorkTask.HaveToExecute));
            b.Property(x => x.SortNum).HasColumnName(nameof(WorkTask.SortNum));
            // decimal(18, 2) keeps two fractional digits and at most sixteen integer digits, so a
            // limit of 12.345 cannot be stored exactly. The statistics rates and scores and the
            // audit stars below use the same type.
            b.Property(x => x.Maximum).HasColumnName(nameof(WorkTask.Maximum)).HasColumnType("decimal(18, 2)");
            b.Property(x => x.Minimum).HasColumnName(nameof(WorkTask.Minimum)).HasColumnType("decimal(18, 2)");
            b.Property(x => x.MeasureUnit).HasColumnName(nameof(WorkTask.MeasureUnit));
            b.Property(x => x.Label).HasColumnName(nameof(WorkTask.Label));
            b.Property(x => x.Description).HasColumnName(nameof(WorkTask.Description));
            b.Property(x => x.DataType).HasColumnName(nameof(WorkTask.DataType));
            b.Property(x => x.InspectItemId).HasColumnName(nameof(WorkTask.InspectItemId));
            b.Property(x => x.TaskGroupId).HasColumnName(nameof(WorkTask.TaskGroupId));

            b.HasIndex(x => x.CreationTime);
            b.HasIndex(x => x.TaskGroupId);
            b.HasIndex(x => x.DeviceId);
        });

        builder.Entity<DataList>(b =>
        {
            // DataList and DataListItem use these exact singular table names, and migrations or
            // raw SQL must match them.
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "DataList", options.Schema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();
            b.Property(x => x.Name).HasColumnName(nameof(DataList.Name));
            // Items are linked by DataListId and load through Items, with no navigation back.
            b.HasMany(x => x.Items).WithOne().HasForeignKey(x => x.DataListId);
            b.HasIndex(x => x.CreationTime);
        });

        builder.Entity<DataListItem>(b =>
        {
            // No auditing is configured for items; only the tenant column is added.
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "DataListItem", options.Schema);
            b.ConfigureMultiTenant();

            b.Property(x => x.DataListId).HasColumnName(nameof(DataListItem.DataListId));
            b.Property(x => x.Name).HasColumnName(nameof(DataListItem.Name));
            b.Property(x => x.Value).HasColumnName(nameof(DataListItem.Value));
        });

        builder.Entity<Condition>(b =>
        {
            // Conditions are full aggregate roots with their own audit columns, yet each belongs
            // to one task through TaskId.
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "Conditions", options.Schema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            // A condition's actions are linked by ConditionId and load through Actions, and the
            // action type has no navigation back.
            b.HasMany(x => x.Actions).WithOne().HasForeignKey(x => x.ConditionId);
            // Because this names the same WorkTask.Conditions navigation and TaskId key, EF merges
            // it with the WorkTask-side declaration into one relationship.
            b.HasOne<WorkTask>().WithMany(x => x.Conditions).HasForeignKey(x => x.TaskId);

            b.Property(x => x.ConditionName).HasColumnName(nameof(Condition.ConditionName));
            b.Property(x => x.Expression).HasColumnName(nameof(Condition.Expression));
            b.Property(x => x.ImportanceLevel).HasColumnName(nameof(Condition.ImportanceLevel));
            b.Property(x => x.InspectItemId).HasColumnName(nameof(Condition.InspectItemId));
            b.Property(x => x.DeviceId).HasColumnName(nameof(Condition.DeviceId));
            b.Property(x => x.SortNum).HasColumnName(nameof(Condition.SortNum));

            b.HasIndex(x => x.CreationTime);
        });

        builder.Entity<ConditionAction>(b =>
        {
            b.ToTable(WorkDesignDbProperties.DbTablePrefix + "ConditionActions", options.Schema);
            // Actions get no audit columns. ConditionId is the key declared by Condition.Actions.
            b.ConfigureMultiTenant();

            b.Property(x => x.Action).HasColumnName(nameof(ConditionAction.Action));
            b.Property(x => x.ActionContent).HasColumnName(nameof(ConditionAction.ActionContent));
            b.Property(x => x.ConditionId).HasColumnName(nameof(ConditionAction.ConditionId));
        });

        //------------------------------------------------------------
        // Exec / Device / Result entities
        //------------------------------------------------------------
        builder.Entity<WorkResult>(b =>
        {
            // From here on, tables take prefix and schema from ExecDbProperties, so a schema set
            // through optionsAction does not move them.
            b.ToTable(ExecDbProperties.DbTablePrefix + "WorkResults", ExecDbProperties.DbSchema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            // Every result must reference a work. WithMany() leaves Work without a results
            // collection.
            b.HasOne(x => x.Work).WithMany().HasForeignKey(x => x.WorkId).IsRequired();
            // ExecUsers rows are keyed on WorkResultId plus UserId, as declared in the
            // WorkExecuteUser block, so a user appears once per result.
            b.HasMany(x => x.ExecUsers).WithOne().HasForeignKey(x => x.WorkResultId);

            // TenantId is pinned again after ConfigureMultiTenant; both calls map the same
            // property to the TenantId column.
            b.Property(x => x.TenantId).HasColumnName(nameof(WorkResult.TenantId));
            b.Property(x => x.StartTime).HasColumnName(nameof(WorkResult.StartTime));
            b.Property(x => x.EndTime).HasColumnName(nameof(WorkResult.EndTime));
            b.Property(x => x.WorkId).HasColumnName(nameof(WorkResult.WorkId));

            b.HasIndex(x => x.CreationTime);
            // WorkResultIdentity gets a non-unique index; the other exec tables refer to this
            // value by matching, not through a foreign key.
            b.HasIndex(x => x.WorkResultIdentity);
        });

        builder.Entity<WorkResultStatistics>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "WorkResultStatistics", ExecDbProperties.DbSchema);
            b.ConfigureMultiTenant();

            // Statistics point at their result through WorkResultId with no collection on
            // WorkResult, so the model permits several statistics rows per result.
            b.HasOne<WorkResult>(x => x.Result)
                .WithMany()
                .HasForeignKey(x => x.WorkResultId);

            b.Property(x => x.DelayedRate).HasColumnName(nameof(WorkResultStatistics.DelayedRate))
                .HasColumnType("decimal(18, 2)");
            b.Property(x => x.ComprehensiveScore).HasColumnName(nameof(WorkResultStatistics.ComprehensiveScore))
                .HasColumnType("decimal(18, 2)");
            b.Property(x => x.NormalRate).HasColumnName(nameof(WorkResultStatistics.NormalRate))
                .HasColumnType("decimal(18, 2)");
            b.Property(x => x.UnusedDeviceCount).HasColumnName(nameof(WorkResultStatistics.UnusedDeviceCount));
            b.Property(x => x.ExceptionalDeviceCount).HasColumnName(nameof(WorkResultStatistics.ExceptionalDeviceCount));
            // Duration and DurationStr are independent columns, and nothing in the mapping ties
            // their values together.
            b.Property(x => x.Duration).HasColumnName(nameof(WorkResultStatistics.Duration));
            b.Property(x => x.DurationStr).HasColumnName(nameof(WorkResultStatistics.DurationStr));
            b.Property(x => x.HighestPonderanceValue)
                .HasColumnName(nameof(WorkResultStatistics.HighestPonderanceValue));
            b.Property(x => x.HighestPonderance).HasColumnName(nameof(WorkResultStatistics.HighestPonderance));
            b.Property(x => x.DeviceCount).HasColumnName(nameof(WorkResultStatistics.DeviceCount));

            b.HasIndex(x => x.WorkResultId);
        });

        builder.Entity<WorkStatistics>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "WorkStatistics", ExecDbProperties.DbSchema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            // Required one-way link to Work, shaped like the one on WorkResult.
            b.HasOne(x => x.Work).WithMany().HasForeignKey(x => x.WorkId).IsRequired();

            b.Property(x => x.DelayedRate).HasColumnName(nameof(WorkStatistics.DelayedRate))
                .HasColumnType("decimal(18, 2)");
            // AverageTimeConsuming keeps the provider's default type for its CLR type, unlike the
            // decimal(18, 2) DelayedRate above.
            b.Property(x => x.AverageTimeConsuming).HasColumnName(nameof(WorkStatistics.AverageTimeConsuming));

            b.HasIndex(x => x.CreationTime);
        });

        builder.Entity<WorkExecuteUser>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "WorkExecuteUsers", ExecDbProperties.DbSchema);
            b.ConfigureMultiTenant();

            b.Property(x => x.TenantId).HasColumnName(nameof(WorkExecuteUser.TenantId));
            b.Property(x => x.WorkResultId).HasColumnName(nameof(WorkExecuteUser.WorkResultId));
            b.Property(x => x.UserId).HasColumnName(nameof(WorkExecuteUser.UserId));

            // Composite key (WorkResultId, UserId): adding the same user twice to one result
            // violates the primary key.
            b.HasKey(x => new { x.WorkResultId, x.UserId });
        });

        builder.Entity<DeviceInspectResult>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "DeviceInspectResults", ExecDbProperties.DbSchema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            b.Property(x => x.TenantId).HasColumnName(nameof(DeviceInspectResult.TenantId));
            b.Property(x => x.DeviceId).HasColumnName(nameof(DeviceInspectResult.DeviceId));
            b.Property(x => x.Status).HasColumnName(nameof(DeviceInspectResult.Status));
            b.Property(x => x.StatusName).HasColumnName(nameof(DeviceInspectResult.StatusName));
            b.Property(x => x.Gps).HasColumnName(nameof(DeviceInspectResult.Gps));
            b.Property(x => x.WorkResultIdentity).HasColumnName(nameof(DeviceInspectResult.WorkResultIdentity));

            // Full auditing adds ABP soft delete, and a soft-deleted row keeps its token. Because
            // this unique index has no filter, the same token cannot be inserted again after a
            // delete.
            b.HasIndex(x => x.Token).IsUnique();
            b.HasIndex(x => x.WorkResultIdentity);
            b.HasIndex(x => x.DeviceId);
        });

        builder.Entity<DeviceResultStatistics>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "DeviceResultStatistics", ExecDbProperties.DbSchema);
            b.ConfigureMultiTenant();

            // Required link to DeviceInspectResult through DeviceResultId. By EF Core's default, a
            // hard delete of the inspect result cascades to its statistics.
            b.HasOne<DeviceInspectResult>(x => x.Result)
                .WithMany()
                .HasForeignKey(x => x.DeviceResultId)
                .IsRequired();

            b.Property(x => x.DeviceId).HasColumnName(nameof(DeviceResultStatistics.DeviceId));
            b.Property(x => x.InspectItemCount).HasColumnName(nameof(DeviceResultStatistics.InspectItemCount));
            b.Property(x => x.ExceptionInspectItemCount).HasColumnName(nameof(DeviceResultStatistics.ExceptionInspectItemCount));
            b.Property(x => x.Duration).HasColumnName(nameof(DeviceResultStatistics.Duration));

            b.HasIndex(x => x.DeviceId);
        });

        builder.Entity<DeviceStatistics>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "DeviceStatistics", ExecDbProperties.DbSchema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            b.Property(x => x.AverageTimeConsuming)
                .HasColumnName(nameof(DeviceStatistics.AverageTimeConsuming));
            b.Property(x => x.DeviceId).HasColumnName(nameof(DeviceStatistics.DeviceId));

            // Unique on DeviceId alone, so across all tenants and including soft-deleted rows
            // there is at most one statistics row per device id.
            b.HasIndex(x => x.DeviceId).IsUnique();
            b.HasIndex(x => x.CreationTime);
        });

        builder.Entity<InspectItemResult>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "InspectItemResults", ExecDbProperties.DbSchema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            b.Property(x => x.TenantId).HasColumnName(nameof(InspectItemResult.TenantId));
            b.Property(x => x.InspectItemId).HasColumnName(nameof(InspectItemResult.InspectItemId));
            b.Property(x => x.Result).HasColumnName(nameof(InspectItemResult.Result));
            b.Property(x => x.UnitName).HasColumnName(nameof(InspectItemResult.UnitName));
            b.Property(x => x.MinLimit).HasColumnName(nameof(InspectItemResult.MinLimit));
            b.Property(x => x.MaxLimit).HasColumnName(nameof(InspectItemResult.MaxLimit));
            b.Property(x => x.Gps).HasColumnName(nameof(InspectItemResult.Gps));
            b.Property(x => x.WorkResultIdentity).HasColumnName(nameof(InspectItemResult.WorkResultIdentity));
            b.Property(x => x.ImportanceLevel).HasColumnName(nameof(InspectItemResult.ImportanceLevel));
            b.Property(x => x.Rewrite).HasColumnName(nameof(InspectItemResult.Rewrite));

            // Token uniqueness here follows the same soft-delete rule as DeviceInspectResult.
            // DeviceId and WorkId are mapped by convention and indexed, with no foreign key to
            // devices or works.
            b.HasIndex(x => x.Token).IsUnique();
            b.HasIndex(x => x.WorkResultIdentity);
            b.HasIndex(x => x.DeviceId);
            b.HasIndex(x => x.WorkId);
            b.HasIndex(x => x.InspectItemId);
        });

        builder.Entity<InspectItemEventRepairNote>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "InspectItemEventRepairNotes", ExecDbProperties.DbSchema);
            // Repair notes are mapped by convention. All four indexes are non-unique, so several
            // notes may refer to the same result, item or user.
            b.ConfigureByConvention();

            b.HasIndex(x => x.WorkResultIdentity);
            b.HasIndex(x => x.UserId);
            b.HasIndex(x => x.InspectItemId);
            b.HasIndex(x => x.InspectItemResultId);
        });

        builder.Entity<InspectItemResultRecord>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "InspectItemResultRecords", ExecDbProperties.DbSchema);
            // Shares most column names with InspectItemResult but declares no link to it and no
            // unique Token index.
            b.ConfigureByConvention();

            b.Property(x => x.InspectItemId).HasColumnName(nameof(InspectItemResultRecord.InspectItemId));
            b.Property(x => x.Result).HasColumnName(nameof(InspectItemResultRecord.Result));
            b.Property(x => x.UnitName).HasColumnName(nameof(InspectItemResultRecord.UnitName));
            b.Property(x => x.MinLimit).HasColumnName(nameof(InspectItemResultRecord.MinLimit));
            b.Property(x => x.MaxLimit).HasColumnName(nameof(InspectItemResultRecord.MaxLimit));
            b.Property(x => x.WorkResultIdentity).HasColumnName(nameof(InspectItemResultRecord.WorkResultIdentity));
            b.Property(x => x.ImportanceLevel).HasColumnName(nameof(InspectItemResultRecord.ImportanceLevel));
            b.Property(x => x.DeviceId).HasColumnName(nameof(InspectItemResultRecord.DeviceId));
            b.Property(x => x.DeviceName).HasColumnName(nameof(InspectItemResultRecord.DeviceName));
            b.Property(x => x.Rewrite).HasColumnName(nameof(InspectItemResultRecord.Rewrite));

            b.HasIndex(x => x.InspectItemId);
            b.HasIndex(x => x.InspectItemName);
        });

        // InspectResult aggregate
        builder.Entity<InspectResult>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "InspectResults", ExecDbProperties.DbSchema);
            b.ConfigureFullAuditedAggregateRoot();
            b.ConfigureMultiTenant();

            b.Property(x => x.TenantId).HasColumnName(nameof(InspectResult.TenantId));
            b.Property(x => x.WorkId).HasColumnName(nameof(InspectResult.WorkId));
            b.Property(x => x.DeviceId).HasColumnName(nameof(InspectResult.DeviceId));
            b.Property(x => x.InspectItemId).HasColumnName(nameof(InspectResult.InspectItemId));
            b.Property(x => x.WorkResultIdentity).HasColumnName(nameof(InspectResult.WorkResultIdentity));
            b.Property(x => x.Text)
                .HasColumnName(nameof(InspectResult.Text));
            // ParentId is a plain column. No self-relationship is declared, so parent rows are
            // found by value.
            b.Property(x => x.ParentId).HasColumnName(nameof(InspectResult.ParentId));

            // File tokens attach through InspectResultId. Their key (FileToken, InspectResultId)
            // lets one token belong to several results, but only once to each.
            b.HasMany(x => x.FileTokens)
                .WithOne()
                .HasForeignKey(x => x.InspectResultId);

            b.HasIndex(x => x.CreationTime);
            b.HasIndex(x => x.WorkId);
            b.HasIndex(x => x.WorkResultIdentity);
        });

        builder.Entity<ReplyCopyTo>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "ReplyCopyTo", ExecDbProperties.DbSchema);
            // Copy-to rows need an existing InspectResult but have no navigation on either side.
            // No tenant or audit columns are configured, and the composite key allows one row per
            // user per result.
            b.HasOne<InspectResult>().WithMany().HasForeignKey(x => x.InspectResultId);
            b.HasKey(x => new { x.InspectResultId, x.UserId });
        });

        builder.Entity<InspectResultFileToken>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "InspectResultFileTokens", ExecDbProperties.DbSchema);
            // FileToken leads the composite key, so lookups by token alone can use the key's
            // index.
            b.HasKey(x => new { x.FileToken, x.InspectResultId });
        });

        builder.Entity<WorkAudit>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "WorkAudits", ExecDbProperties.DbSchema);
            // Each audit needs an existing WorkResult, and WithMany() lets the model hold several
            // audits per result.
            b.HasOne(x => x.WorkResult)
                .WithMany()
                .HasForeignKey(x => x.WorkResultId)
                .IsRequired();
            b.Property(x => x.OnTimeStars).HasColumnType("decimal(18, 2)").HasColumnName(nameof(WorkAudit.OnTimeStars));
            b.Property(x => x.TimeStars).HasColumnType("decimal(18, 2)").HasColumnName(nameof(WorkAudit.TimeStars));
            b.Property(x => x.QualityStars).HasColumnType("decimal(18, 2)").HasColumnName(nameof(WorkAudit.QualityStars));
            b.Property(x => x.InfoStars).HasColumnType("decimal(18, 2)").HasColumnName(nameof(WorkAudit.InfoStars));
            b.Property(x => x.ComplexStars).HasColumnType("decimal(18, 2)").HasColumnName(nameof(WorkAudit.ComplexStars));
            b.ConfigureFullAudited();
            // TryConfigureMultiTenant maps the tenant column only when WorkAudit implements
            // IMultiTenant. DeviceInspectDetail and InspectItemDetail below use the same
            // conditional form.
            b.TryConfigureMultiTenant();
        });

        builder.Entity<DeviceInspectDetail>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "DeviceInspectDetails", ExecDbProperties.DbSchema);
            // Item details attach to a device detail through their AssetId column, which serves as
            // the foreign key.
            b.HasMany(x => x.InspectItemDetails)
                .WithOne()
                .HasForeignKey(x => x.AssetId);
            // These three properties become non-nullable columns, so the database rejects saves
            // that leave any of them null.
            b.Property(x => x.AssetName).IsRequired();
            b.Property(x => x.AssetOption).IsRequired();
            b.Property(x => x.AssetOptionGroupId).IsRequired();
            b.ConfigureFullAuditedAggregateRoot();
            b.TryConfigureMultiTenant();
        });

        builder.Entity<InspectItemDetail>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "InspectItemDetails", ExecDbProperties.DbSchema);
            b.ConfigureFullAuditedAggregateRoot();
            b.TryConfigureMultiTenant();
        });

        //------------------------------------------------------------
        // InspectResults module entities
        //------------------------------------------------------------
        builder.Entity<WarningRecord>(b =>
        {
            // The bare Property calls add nothing beyond convention: each column keeps its
            // property name, default type and nullability.
            b.ToTable(ExecDbProperties.DbTablePrefix + "WarningRecords", ExecDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.Property(x => x.DeviceName);
            b.Property(x => x.InspectItemName);
            b.Property(x => x.WorkName);
            b.Property(x => x.Content);
            b.Property(x => x.Status);
            b.Property(x => x.EventId);
            // Four non-unique indexes cover the DeviceId, InspectItemId, WorkResultIdentity and
            // WorkId values that tie warnings to other exec rows by matching.
            b.HasIndex(x => x.DeviceId);
            b.HasIndex(x => x.InspectItemId);
            b.HasIndex(x => x.WorkResultIdentity);
            b.HasIndex(x => x.WorkId);
        });

        builder.Entity<WarningRecordOrder>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "WarningRecordOrders", ExecDbProperties.DbSchema);
            b.ConfigureByConvention();
            // Each order row needs an existing WarningRecord through RecordId, and WarningRecord
            // gets no collection of orders.
            b.HasOne<WarningRecord>().WithMany().HasForeignKey(x => x.RecordId);
            // Composite key (OrderCode, RecordId): a record can appear under many order codes, but
            // only once per code.
            b.HasKey(x => new { x.OrderCode, x.RecordId });
        });

        builder.Entity<WorkResultEventPushRecord>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "WorkResultEventPushRecords", ExecDbProperties.DbSchema);
            b.ConfigureByConvention();
            // Both indexes are non-unique, serving lookups of push records by user and by creation
            // time.
            b.HasIndex(x => x.UserId);
            b.HasIndex(x => x.CreationTime);
        });

        builder.Entity<WorkGroup>(b =>
        {
            b.ToTable(ExecDbProperties.DbTablePrefix + "WorkGroups", ExecDbProperties.DbSchema);
            b.ConfigureByConvention();
            // Name and Description are each sized at 1024 characters.
            b.Property(x => x.Name).HasMaxLength(1024);
            b.Property(x => x.Description).HasMaxLength(1024);
        });
    }
}

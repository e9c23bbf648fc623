/*
 * Defines the Entity Framework Core context for the standard-work module, built on the ABP
 * DbContext base. It exposes one DbSet per stored entity, covering work design (works, task
 * groups, tasks, conditions, data lists) and execution results (inspection results, statistics,
 * audits, warnings and push records). OnModelCreating runs the base ABP model setup first and then
 * the module's own ConfigureStandardWork mapping. The repositories request this context through
 * IStandardWorkDbContext rather than the concrete type.
 */
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.InspectResults;
using Jalrinix.StandardWork.Exec.Result;
using Jalrinix.StandardWork.Exec.Statistics;
using Jalrinix.StandardWork.Exec.WorkAudits;
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.InspectResults;
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Jalrinix.StandardWork.WorkDesign.DataTypes;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Jalrinix.StandardWork.WorkDesign.TaskGroupStates;
using Jalrinix.StandardWork.WorkDesign.Tasks;
using Jalrinix.StandardWork.WorkDesign.Works;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.StandardWork.EntityFrameworkCore
{
    /// <summary>
    /// ABP reads this attribute to choose which named connection string the context opens.
    /// </summary>
    [ConnectionStringName("StandardWork")]

    public class StandardWorkDbContext : AbpDbContext<StandardWorkDbContext>, IStandardWorkDbContext
    {
        /// <summary>
        /// Options such as the provider and connection string come from dependency injection; the
        /// constructor only passes them to the base class.
        /// </summary>
        public StandardWorkDbContext(DbContextOptions<StandardWorkDbContext> options) : base(options)
        {

        }

        #region DbSets
        /// <summary>
        /// Work-design entities: works and the groups, tasks, conditions, lists and state
        /// categories they are made of.
        /// </summary>
        public DbSet<Work> Works { get; set; }
        public DbSet<WorkTaskGroup> TaskGroups { get; set; }
        public DbSet<WorkTask> Tasks { get; set; }
        public DbSet<DataList> DataLists { get; set; }
        public DbSet<Condition> Conditions { get; set; }
        public DbSet<TaskGroupStateCategory> TaskGroupStateCategories { get; set; }

        /// <summary>
        /// Execution-side entities that record how works were carried out and what the device and
        /// item inspections found.
        /// </summary>
        public DbSet<DeviceInspectResult> DeviceInspectResults { get; set; }
        public DbSet<InspectItemResult> InspectItemResults { get; set; }
        public DbSet<WorkResult> WorkResults { get; set; }
        public DbSet<WorkExecuteUser> WorkExecuteUsers { get; set; }

        public DbSet<InspectResult> InspectResults { get; set; }
        public DbSet<InspectResultFileToken> InspectResultFileTokens { get; set; }
        public DbSet<WorkResultStatistics> WorkResultStatistics { get; set; }
        public DbSet<WorkStatistics> WorkStatistics { get; set; }
        public DbSet<WorkAudit> WorkAudits { get; set; }
        public DbSet<InspectItemDetail> InspectItemDetails { get; set; }
        public DbSet<DeviceInspectDetail> DeviceInspectDetails { get; set; }
        public DbSet<DeviceResultStatistics> DeviceResultStatistics { get; set; }
        public DbSet<InspectItemResultRecord> InspectItemResultRecords { get; set; }
        public DbSet<WarningRecord> WarningRecords { get; set; }
        /// <summary>
        /// The property name differs from its entity type, so code that queries repair notes must
        /// use RepairNotes.
        /// </summary>
        public DbSet<InspectItemEventRepairNote> RepairNotes { get; set; }
        public DbSet<WorkResultEventPushRecord> WorkResultEventPushRecords { get; set; }
        public DbSet<WorkDetail> WorkDetails { get; set; }
        public DbSet<WorkGroup> WorkGroups { get; set; }
        #endregion

        /// <summary>
        /// The base call must come first so that ABP's own conventions are set before the module
        /// mapping is applied on top of them.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);
            builder.ConfigureStandardWork();
        }
    }
}

using Jalrinix.AbpExtensions;
using Jalrinix.StandardWork.WorkDesign.Conditions;
using Jalrinix.StandardWork.WorkDesign.DataTypes;
using Jalrinix.StandardWork.WorkDesign.Tasks;
using Jalrinix.StandardWork.WorkDesign.TaskGroups;
using Jalrinix.StandardWork.WorkDesign.TaskGroupStates;
using Jalrinix.StandardWork.WorkDesign.Works;
using Volo.Abp.BackgroundJobs.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.AuditLogging.EntityFrameworkCore;
using Volo.Abp.TenantManagement.EntityFrameworkCore;
using Volo.Abp.SettingManagement.EntityFrameworkCore;
using Jalrinix.StandardWork.Exec.Device;
using Jalrinix.StandardWork.Exec.InspectItem;
using Jalrinix.StandardWork.Exec.InspectResults;
using Jalrinix.StandardWork.Exec.Result;
using Jalrinix.StandardWork.Exec.Statistics;
using Jalrinix.StandardWork.Exec.WorkAudits;
using Jalrinix.StandardWork.Exec.WorkResults;
using Jalrinix.StandardWork.InspectResults;

namespace Jalrinix.StandardWork.EntityFrameworkCore;

/// <summary>
/// 工业互联网点巡检数据库上下文接口
/// </summary>
[ConnectionStringName("StandardWork")]
public interface IStandardWorkDbContext : IEfCoreDbContext
{
    #region 作业设计

    /// <summary>
    /// 工作
    /// </summary>
    DbSet<Work> Works { get; }

    /// <summary>
    /// 设备工作明细
    /// </summary>
    DbSet<WorkDetail> WorkDetails { get; }

    /// <summary>
    /// 工作任务组
    /// </summary>
    DbSet<WorkTaskGroup> TaskGroups { get; }

    /// <summary>
    /// 工作任务
    /// </summary>
    DbSet<WorkTask> Tasks { get; }

    /// <summary>
    /// 数据类型列表项
    /// </summary>
    DbSet<DataList> DataLists { get; }
    
    /// <summary>
    /// 条件定义
    /// </summary>
    DbSet<Condition> Conditions { get; }

    /// <summary>
    /// 工作任务组的状态分类
    /// </summary>
    DbSet<TaskGroupStateCategory> TaskGroupStateCategories { get; }

    #endregion

    #region 作业执行

    #region 设备执行

    /// <summary>
    /// 设备巡检结果
    /// </summary>
    DbSet<DeviceInspectResult> DeviceInspectResults { get; }

    /// <summary>
    /// 巡检项执行结果
    /// </summary>
    DbSet<InspectItemResult> InspectItemResults { get; }

    #endregion

    #endregion

    /// <summary>
    /// 巡检作业结果
    /// </summary>
    DbSet<WorkResult> WorkResults { get; }

    /// <summary>
    /// 巡检作业结果执行用户
    /// </summary>
    DbSet<WorkExecuteUser> WorkExecuteUsers { get; }

    /// <summary>
    /// 巡检结果
    /// </summary>
    DbSet<InspectResult> InspectResults { get; }

    /// <summary>
    /// 巡检结果附件令牌
    /// </summary>
    DbSet<InspectResultFileToken> InspectResultFileTokens { get; }

    #region 统计

    /// <summary>
    /// 工作巡检结果统计
    /// </summary>
    DbSet<WorkResultStatistics> WorkResultStatistics { get; }

    /// <summary>
    /// 单位统计
    /// </summary>
    DbSet<WorkStatistics> WorkStatistics { get; }

    /// <summary>
    /// 设备巡检结果统计
    /// </summary>
    DbSet<DeviceResultStatistics> DeviceResultStatistics { get; }

    #endregion

    /// <summary>
    /// 巡检作业稽查表
    /// </summary>
    DbSet<WorkAudit> WorkAudits { get; }

    /// <summary>
    /// 巡检项明细
    /// </summary>
    DbSet<InspectItemDetail> InspectItemDetails { get; }

    #region 巡检项明细

    /// <summary>
    /// 巡检项明细表
    /// </summary>
    DbSet<DeviceInspectDetail> DeviceInspectDetails { get; }

    /// <summary>
    /// 巡检值
    /// </summary>
    DbSet<InspectItemResultRecord> InspectItemResultRecords { get; }

    /// <summary>
    /// 告警记录
    /// </summary>
    DbSet<WarningRecord> WarningRecords { get; }

    /// <summary>
    /// 检修通知
    /// </summary>
    DbSet<InspectItemEventRepairNote> RepairNotes { get; }

    #endregion

    /// <summary>
    /// 巡检结果推送
    /// </summary>
    DbSet<WorkResultEventPushRecord> WorkResultEventPushRecords { get; }
}

/*
 * Flags a result whose duration exceeds its work's average time by more than the coefficient,
 * using statistics combined into one query model.
 */
using System;
using System.Linq.Expressions;
using Volo.Abp.Specifications;

namespace Jalrinix.StandardWork.Exec.WorkResults
{
    /// <summary>
    /// 耗时异常规约
    /// </summary>
    public class TimeComsumingExceptionSpecification : Specification<WorkResultQueryModel>
    {
        //耗时异常系数
        public const double TimeConsumingCoefficient = 0.2;

        /// <summary>
        /// With an average of 100 and a duration of 125, (125-100)/100 = 0.25 &gt; 0.2, so the
        /// result is flagged. A duration of 120 gives exactly 0.2 and is not flagged. A missing
        /// statistics object yields false.
        /// </summary>
        public override Expression<Func<WorkResultQueryModel, bool>> ToExpression()
        {
            return (x => x.WorkStatistics != null && x.ResultStatistics != null && x.ResultStatistics.Duration > x.WorkStatistics.AverageTimeConsuming && (x.ResultStatistics.Duration - x.WorkStatistics.AverageTimeConsuming) / x.WorkStatistics.AverageTimeConsuming > TimeConsumingCoefficient);
        }
    }

    /// <summary>
    /// 执行结果视图类
    /// </summary>
    public class WorkResultQueryModel
    {
        public WorkResult Result { get; set; }
        public WorkResultStatistics ResultStatistics { get; set; }
        public Jalrinix.StandardWork.Exec.Statistics.WorkStatistics WorkStatistics { get; set; }
    }
}

/*
 * Repository for audits of work results. Audits can be listed per work result, found for one
 * auditor, listed by ids, or fetched as the comprehensive audit.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.StandardWork.Exec.WorkAudits;

public interface IWorkAuditRepository : IRepository<WorkAudit, Guid>
{
    Task<IList<WorkAudit>> GetbyWorkResultAsync(Guid workResultId, CancellationToken cancellationToken = default);

    Task<WorkAudit> GetbyAuditorAsync(Guid workResultId, Guid userId, CancellationToken cancellationToken = default);

    Task<IList<WorkAudit>> GetListbyIds(params Guid[] ids);

    Task<WorkAudit> GetComprehensiveAsync(Guid workResultId);
}

using SelfServiceComman;

namespace StorageUtil
{
    public partial class F_TokenManagement
    {
        /// <summary>The request tokens.</summary>
        private static readonly string SharedTokenTableName = DBVariables.tokenData;

        /// <summary>The audit trail the home statistics count.</summary>
        private static readonly string HomeAuditTableName = DBVariables.auditData;

        /// <summary>The requests the home statistics count with the audit trail.</summary>
        private static readonly string HomeRequestTableName = DBVariables.tokenData;
    }
}

// Build bridge, not product code: the two screens of the scopes / database issue (FormNewScopeManagement,
// UCDBConfiguration) call CalneVan.ServiceHelperUtil (002, the service issue) and StorageUtil.DMUtil
// (009, the storage issue), which are not in Security.Core yet. Until they are, these declarations let
// the service manager compile; their jobs say so instead of running. Delete this file when both parts
// compile: CS0436 is an error in this project, so the build names this file once they do.
namespace CalneVan
{
    using System;
    using System.Collections.Generic;
    using SelfServiceComman;

    internal static class ServiceHelperUtil
    {
        private static NotSupportedException Pending()
        {
            return new NotSupportedException("CalneVan.ServiceHelperUtil (002) is not in this build yet.");
        }

        public static bool CheckScopeNameExist(string scopeName, out string message) { throw Pending(); }

        public static void DoCopyDefaultSettingsToDomainFolder(string scopeDn, out string message) { throw Pending(); }

        /// <summary>As the real one, nothing to move unless the database settings name the Enterprise edition.</summary>
        public static void CompactToFileSystem()
        {
            string databaseSettings = SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName);
            if (!string.IsNullOrEmpty(databaseSettings) && DBManagement.GetInstanceFromXmlString(databaseSettings).Edition == "Enterprise")
                throw Pending();
        }

        public static bool CreateDatabase(DBManagement dbManagement, out string message) { throw Pending(); }

        public static List<DBManagement> GetDBManagementList(out string message) { throw Pending(); }
    }
}

namespace StorageUtil
{
    using System;
    using SelfServiceComman;

    internal static class DMUtil
    {
        public static DBManagement DBStatus(out string message)
        {
            throw new NotSupportedException("StorageUtil.DMUtil (009) is not in this build yet.");
        }
    }
}

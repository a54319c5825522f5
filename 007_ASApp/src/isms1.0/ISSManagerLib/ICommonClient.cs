using System.ServiceModel;

namespace ISSManager
{
    /// <summary>
    /// Service operations open to every caller (endpoint AuthorizationType.Common)
    /// </summary>
    [ServiceContract]
    public interface ICommonClient
    {
        [OperationContract]
        bool CheckUserStatus(string userName, string password, string scopeDn, out string message);

        [OperationContract]
        void RefreshDBManagement();
    }
}

using System.ServiceModel;

namespace ISSManager
{
    /// <summary>
    /// Service operations for administrators (endpoint AuthorizationType.Admin), opened after CheckUserStatus
    /// </summary>
    [ServiceContract]
    public interface IAdminClient
    {
    }
}

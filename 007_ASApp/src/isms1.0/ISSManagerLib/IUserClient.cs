using System.ServiceModel;

namespace ISSManager
{
    /// <summary>
    /// Service operations for users (endpoint AuthorizationType.User), opened after CheckUserStatus
    /// </summary>
    [ServiceContract]
    public interface IUserClient
    {
    }
}

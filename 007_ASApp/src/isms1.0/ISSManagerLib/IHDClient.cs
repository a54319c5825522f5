using System.ServiceModel;

namespace ISSManager
{
    /// <summary>
    /// Service operations for help-desk members (endpoint AuthorizationType.HelpDesk), opened after CheckUserStatus
    /// </summary>
    [ServiceContract]
    public interface IHDClient
    {
    }
}

using System.Collections.Generic;

namespace ValriRix
{
    /// <summary>
    /// Returns the distinguished names of the OUs and containers under a node of the scope picker
    /// (a client passes the service's GetOUAndContainerObjPropertiesFromDN).
    /// </summary>
    public delegate List<string> ExpandEventHandler(string distinguishedName, string scopeDn);
}

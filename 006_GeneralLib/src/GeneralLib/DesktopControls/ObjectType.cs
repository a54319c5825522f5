namespace GeneralLib.DesktopControls
{
    /// <summary>
    /// AD object kinds; the names go into LDAP filters ('_' stands for '-').
    /// </summary>
    public enum ObjectType
    {
        User,
        Group,
        Computer,
        Contact,
        OrganizationalUnit,
        GroupPolicyContainer,
        msDS_PasswordSettings,
        Exch_MailBox,
        Exch_DistGroup,
        Exch_DistList,
        Exch_Contact,
        Exch_MailUser
    }

    /// <summary>
    /// Editor kind of an attribute in a properties template (stored by name).
    /// </summary>
    public enum ADPropertyType
    {
        text,
        multi_text,
        multi_value,
        drop_down,
        user,
        users,
        group,
        group_type,
        time,
        home_folder,
        Image
    }

    /// <summary>
    /// Flags of the AD groupType attribute.
    /// </summary>
    [System.Flags]
    public enum GroupType
    {
        Global = 0x2,
        DomainLocal = 0x4,
        Universal = 0x8,
        Security = unchecked((int)0x80000000)
    }
}

/*
 * Holds shared data for the self-service code. A static constructor fills two lookup tables once:
 * one is keyed by email notification type, and the other maps chart keys to heading text. The
 * other types are plain bags of properties or fields that callers pass around. GlobalVariables
 * keeps connection, scope, theme and user settings in static fields, and WebGlobalVars keeps the
 * same set as instance fields.
 */
using System;
using System.Collections.Generic;

namespace SelfServiceComman
{

  public class SSCommonClasses
  {
    public static Dictionary<EmailNotifyType, string> EmailNotifyHeaderText;

    public static Dictionary<string, string> HomeStatisticsHeadings;

    /// <summary>
    /// Runs once, before either static field is first used. Dictionary.Add throws on a duplicate
    /// key, so listing a key twice would make the type fail to initialize, and every later access
    /// to it would throw.
    /// </summary>
    static SSCommonClasses()
    {
      // The table is built in a local variable and assigned to the field only after all seventeen
      // entries are added, so the field never points at a partly filled table.
      Dictionary<EmailNotifyType, string> headers = new Dictionary<EmailNotifyType, string>();
      headers.Add(EmailNotifyType.EntrolNotify, String.Empty);
      headers.Add(EmailNotifyType.ResetNotify, String.Empty);
      headers.Add(EmailNotifyType.ChangePassword, String.Empty);
      headers.Add(EmailNotifyType.HBProfileReplyNotify, String.Empty);
      headers.Add(EmailNotifyType.HBProfileRequestNotify, String.Empty);
      headers.Add(EmailNotifyType.HBResetReplyNotify, String.Empty);
      headers.Add(EmailNotifyType.HBResetRequestNotify, String.Empty);
      headers.Add(EmailNotifyType.HBUnlockReplyNotify, String.Empty);
      headers.Add(EmailNotifyType.HBUnlockRequestNotify, String.Empty);
      headers.Add(EmailNotifyType.ProfileUpdateNotify, String.Empty);
      headers.Add(EmailNotifyType.UBProfileReplyNotify, String.Empty);
      headers.Add(EmailNotifyType.UBProfileRequestNotify, String.Empty);
      headers.Add(EmailNotifyType.UBResetReplyNotify, String.Empty);
      headers.Add(EmailNotifyType.UBResetRequestNotify, String.Empty);
      headers.Add(EmailNotifyType.UBUnlockReplyNotify, String.Empty);
      headers.Add(EmailNotifyType.UBUnlockRequestNotify, String.Empty);
      headers.Add(EmailNotifyType.UnlockNotify, String.Empty);
      EmailNotifyHeaderText = headers;

      // Looking up a key not added here, such as a misspelled chart name, makes the indexer throw
      // KeyNotFoundException; TryGetValue avoids that.
      HomeStatisticsHeadings = new Dictionary<string, string>();
      // the home page's charts: [0] and [1] web self-service, [2] and [3] the logon client; by day, by action
      HomeStatisticsHeadings.Add("SelfServiceByDay", "Self-service requests of the last 10 days");
      HomeStatisticsHeadings.Add("SelfServiceByAction", "Self-service requests by action");
      HomeStatisticsHeadings.Add("LogonClientByDay", "Logon client requests of the last 10 days");
      HomeStatisticsHeadings.Add("LogonClientByAction", "Logon client requests by action");
    }
  }

  public class AttributeInfo
  {
    public string Attribute { get; set; }
    public List<string> CheckedItems { get; set; }
  }

  public class ScopeInfo
  {
    public string DomainName { get; set; }
    public string ScopeName { get; set; }
    public string ManagedScope { get; set; }
    public string UserName { get; set; }
    public string DomainController { get; set; }
    public List<string> Admins { get; set; }
  }
  public class QuestionsAnswers
  {
    public string Question { get; set; }
    public string Answer { get; set; }
  }

  /// <summary>
  /// Marked for runtime serialization, which covers all three public fields.
  /// </summary>
  [Serializable]
  public class LKeysValues
  {
    public string Key;
    public string Value;
    /// <summary>
    /// Not set in the constructor, so it starts at 0.
    /// </summary>
    public int DynamicValue;

    public LKeysValues()
    {
      Key = String.Empty;
      Value = String.Empty;
      }
  }

  public class EmailObject
  {
    public string Username;
    public string ComputerName;
    public ClientInterface InterfaceType;
    public SSActions action;
    public int Token;
    public string ScopeDn;
    public string password;
    public bool selfservice;
    public EmailAction emailAction;

    /// <summary>
    /// Token starts at 0 and selfservice at false. InterfaceType and action start at their enums'
    /// zero value. Only emailAction is set explicitly.
    /// </summary>
    public EmailObject()
    {
      Username = String.Empty;
      ComputerName = String.Empty;
      password = String.Empty;
      emailAction = EmailAction.None;
      ScopeDn = String.Empty;
      }
    }

  /// <summary>
  /// The fields are static, so a value set by one caller is seen by every other caller in the
  /// process until it is changed.
  /// </summary>
  public class GlobalVariables
  {
    public static int ManagementIndex = 0;
    public static bool IsCurrentDomain = false;
    public static String ConnectedScope = String.Empty;
    public static String ConnectedScopeName = String.Empty;
    public static String ConnectedDomain = String.Empty;
    public static bool HasManyScopes = false;
    public static int ConfigIndex = 0;
    public static GeneralLib.Export.ASNThemes CurrentTheme = GeneralLib.Export.ASNThemes.ThemeOrange;
    public static string ConnectedServer = String.Empty;
    public static bool IsAdDomain = false;
    public static string UserName = String.Empty;
    public static string Password = String.Empty;
    public static bool HasSelfService = false;
    public static bool IsRegister = false;
    public static bool IsHDReqMemeber = false;
    }

  /// <summary>
  /// Unlike GlobalVariables, these fields belong to each instance, so two objects can hold
  /// different connections or users at once.
  /// </summary>
  public class WebGlobalVars
  {
    public int ManagementIndex = 0;
    public bool IsCurrentDomain = false;
    public String ConnectedScopeName;
    public String ConnectedScope;
    public String ConnectedDomain;
    public bool HasManyScopes = false;
    public int ConfigIndex = 0;
    public GeneralLib.Export.ASNThemes CurrentTheme = GeneralLib.Export.ASNThemes.ThemeOrange;
    public string ConnectedServer;
    public bool IsAdDomain;
    public string UserName;
    public string Password;
    public bool HasSelfService = false;
    public bool IsRegister = false;
    public bool IsHDReqMemeber = false;

    /// <summary>
    /// Sets the string fields to String.Empty so they do not start as null. The int and bool fields
    /// have initializers; IsAdDomain has none and starts false.
    /// </summary>
    public WebGlobalVars()
    {
      ConnectedScopeName = String.Empty;
      ConnectedScope = String.Empty;
      ConnectedDomain = String.Empty;
      ConnectedServer = String.Empty;
      UserName = String.Empty;
      Password = String.Empty;
      }
    }
  }

/*
 * Plain data record with settable properties for one computer event: when, where from, by whom,
 * message, version, action, status, domain and a link with its display text.
 */
namespace SelfServiceComman
{
  using System;

  public class GinaManagement
  {
    public string ComputerName { get; set; }

    public DateTime Time { get; set; }

    public string InstalledFrom { get; set; }

    public string InstalledBy { get; set; }

    public string Message { get; set; }

    public string Version { get; set; }

    public string Action { get; set; }

    public string Status { get; set; }

    public string DomainName { get; set; }

    public string Link { get; set; }

    public string LinkText { get; set; }

    public GinaManagement()
    {
    }
  }
}

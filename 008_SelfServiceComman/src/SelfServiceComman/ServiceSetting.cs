/*
 * Stores a service's TCP port, startup application and host and persists them as a small XML file:
 * Save writes one child element per value under a root element, and the static Load reads them
 * back, filling gaps with defaults.
 */
namespace SelfServiceComman
{
  using System;
  using System.Xml.Linq;
  using System.IO;

  public class ServiceSetting
  {
    private const string XML_ROOT = "servicesettings";

    /// <summary>
    /// host
    /// </summary>
    private const string XML_HOST = "host";

    /// <summary>
    /// port
    /// </summary>
    private const string XML_PORT = "port";

    /// <summary>
    /// date
    /// </summary>
    private const string XML_DATE = "date";

    /// <summary>
    /// shortcut
    /// </summary>
    private const string XML_SHORTCUT = "shortcut";

    /// <summary>
    /// startupapp
    /// </summary>
    private const string XML_STARTUPAPP = "startupapp";

    public int TcpPort;

    public string StartUpApp;

    public string Host;

    public void Save(string filePath)
    {
      XElement root;
      root = new XElement(XName.Get(XML_ROOT));

      root.Add(new XElement(XName.Get(XML_PORT), this.TcpPort));

      root.Add(new XElement(XName.Get(XML_STARTUPAPP), this.StartUpApp));

      root.Add(new XElement(XName.Get(XML_HOST), this.Host));

      // Saving overwrites any existing file; a null Host or StartUpApp is written as an empty
      // element and so loads back as an empty string.
      root.Save(filePath);
    }

    /// <summary>
    /// Returns null when the file does not exist; missing elements default to empty text or port
    /// 8880, while malformed XML or non-numeric port text throws.
    /// </summary>
    public static ServiceSetting Load(string filePath)
    {
      ServiceSetting setting = null;

      if (File.Exists(filePath))
      {
        setting = new ServiceSetting();

        XElement root = XElement.Load(filePath);

        setting.StartUpApp = (root.Element(XName.Get(XML_STARTUPAPP)) ?? new XElement(XName.Get(XML_STARTUPAPP), String.Empty)).Value;
        setting.Host = (root.Element(XName.Get(XML_HOST)) ?? new XElement(XName.Get(XML_HOST), String.Empty)).Value;
        setting.TcpPort = int.Parse((root.Element(XName.Get(XML_PORT)) ?? new XElement(XName.Get(XML_PORT), 8880)).Value);
      }

      return setting;
    }

    public ServiceSetting()
    {
      this.TcpPort = 8880;
    }
  }
}

/*
 * Reads and writes the program's settings as a flat NameValueCollection, either under the current
 * user's registry key or in a Config.xml file in the working directory. The registry pair works on
 * a fixed list of seventeen names. The XML pair stores whatever keys the collection holds, so a
 * collection loaded from XML can carry extra keys that the registry save ignores. Both stores keep
 * every value as text, and callers parse numbers and flags themselves.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Collections.Specialized;
using System.Xml;

namespace Model
{
    public static class Configuration
    {
        /// <summary>
        /// Načte konfiguraci z registru
        /// </summary>
        /// <returns>Načtenou konfigurace</returns>
        public static NameValueCollection LoadFromRegistry()
        {
            NameValueCollection result = new NameValueCollection();
            // Opens Software\LanIM for reading. Every value read below must exist: a missing key
            // or value yields null, and the ToString calls then throw instead of supplying a
            // default.
            RegistryKey registry = Registry.CurrentUser.OpenSubKey("Software")
                .OpenSubKey("LanIM");

            // ToString turns any registry value type into text, so a DWORD written by another tool
            // also comes back as its decimal string.
            result.Add("Guid", registry.GetValue("Guid").ToString());
            result.Add("UserName", registry.GetValue("UserName").ToString());
            result.Add("UdpPort", registry.GetValue("UdpPort").ToString());
            result.Add("TcpPort", registry.GetValue("TcpPort").ToString());
            result.Add("FilePort", registry.GetValue("FilePort").ToString());
            result.Add("CountdownTimer", registry.GetValue("CountdownTimer").ToString());
            result.Add("ConfirmTimer", registry.GetValue("ConfirmTimer").ToString());
            result.Add("EnableHistory", registry.GetValue("EnableHistory").ToString());
            result.Add("HistoryPath", registry.GetValue("HistoryPath").ToString());
            result.Add("EnableCssHistory", registry.GetValue("EnableCssHistory").ToString());
            result.Add("CssHistoryPath", registry.GetValue("CssHistoryPath").ToString());
            result.Add("EnableCssMessageLog", registry.GetValue("EnableCssMessageLog").ToString());
            result.Add("CssMessageLogPath", registry.GetValue("CssMessageLogPath").ToString());
            result.Add("FilePath", registry.GetValue("FilePath").ToString());
            result.Add("NetworkInterfaceID", registry.GetValue("NetworkInterfaceID").ToString());
            result.Add("SaveToXML", registry.GetValue("SaveToXML").ToString());
            result.Add("SaveToRegistry", registry.GetValue("SaveToRegistry").ToString());

            return result;
        }

        /// <summary>
        /// Uloží konfiguraci do registru
        /// </summary>
        /// <param name="config">Konfigurace k uložení</param>
        public static void SaveToRegistry(NameValueCollection config)
        {
            // Opens Software writable and creates the LanIm subkey if it is absent. Registry names
            // ignore case, so this is the same key LoadFromRegistry opens.
            RegistryKey registry = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree).CreateSubKey("LanIm");

            // All seventeen names must be present in config. A missing one gives null, which
            // throws on ToString here, or inside SetValue for the last four. Passing strings
            // stores every value as a string value, which matches what LoadFromRegistry reads
            // back.
            registry.SetValue("Guid", config["Guid"].ToString());
            registry.SetValue("UserName", config["UserName"].ToString());
            registry.SetValue("UdpPort", config["UdpPort"].ToString());
            registry.SetValue("TcpPort", config["TcpPort"].ToString());
            registry.SetValue("FilePort", config["FilePort"].ToString());
            registry.SetValue("CountdownTimer", config["CountdownTimer"].ToString());
            registry.SetValue("ConfirmTimer", config["ConfirmTimer"].ToString());
            registry.SetValue("EnableHistory", config["EnableHistory"].ToString());
            registry.SetValue("HistoryPath", config["HistoryPath"].ToString());
            registry.SetValue("EnableCssHistory", config["EnableCssHistory"].ToString());
            registry.SetValue("CssHistoryPath", config["CssHistoryPath"].ToString());
            registry.SetValue("EnableCssMessageLog", config["EnableCssMessageLog"].ToString());
            registry.SetValue("CssMessageLogPath", config["CssMessageLogPath"].ToString());
            registry.SetValue("FilePath", config["FilePath"]);
            registry.SetValue("NetworkInterfaceID", config["NetworkInterfaceID"]);
            registry.SetValue("SaveToXML", config["SaveToXML"]);
            registry.SetValue("SaveToRegistry", config["SaveToRegistry"]);
        }

        /// <summary>
        /// Načte konfiguraci ze souboru
        /// </summary>
        /// <returns>Načtenou konfigurace</returns>
        public static NameValueCollection LoadFromXML()
        {
            NameValueCollection result = new NameValueCollection();

            XmlDocument xml = new XmlDocument();
            // A null resolver keeps the load from fetching any external DTD or entity that the
            // file references.
            xml.XmlResolver = null;
            // The path is relative, so the file is looked up in the current working directory, the
            // same place SaveToXML writes it.
            xml.Load("Config.xml");

            // Expects the layout SaveToXML writes: a root element, a Setting child, then Item
            // elements. The first child of the root is taken by position, so a comment placed
            // before Setting would be read instead. An empty Setting is rejected rather than
            // returned as an empty collection.
            if (xml.DocumentElement.FirstChild.ChildNodes.Count == 0)
            {
                throw new FormatException("Konfigurační soubor neobsahuje žádné hodnoty");
            }

            foreach (XmlNode node in xml.DocumentElement.FirstChild.ChildNodes)
            {
                // Every Item needs both Name and Value attributes. A repeated Name is appended
                // rather than replaced, so two Items named UdpPort with values 1 and 2 read back
                // through result["UdpPort"] as "1,2".
                result.Add(node.Attributes["Name"].Value, node.Attributes["Value"].Value);
            }

            return result;
        }

        /// <summary>
        /// Uloží konfiguraci do souboru
        /// </summary>
        /// <param name="config">Konfigurace k uložení</param>
        public static void SaveToXML(NameValueCollection config)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement lanimsettings = doc.CreateElement("LanIMSettings");
            XmlElement setting = doc.CreateElement("Setting");
            XmlElement item;
            // AllKeys lists each key once. A key holding several values is written as one Item
            // whose Value is the comma-joined string, for example "1,2".
            foreach (string key in config.AllKeys)
            {
                item = doc.CreateElement("Item");

                XmlAttribute atrName = doc.CreateAttribute("Name");
                XmlAttribute atrValue = doc.CreateAttribute("Value");

                atrName.InnerText = key;
                atrValue.InnerText = config[key];
                
                item.Attributes.Append(atrName);
                item.Attributes.Append(atrValue);

                setting.AppendChild(item);
            }

            lanimsettings.AppendChild(setting);
            doc.AppendChild(lanimsettings);

            // Overwrites any existing Config.xml in the working directory with exactly the keys in
            // config.
            doc.Save("Config.xml");
        }
    }
}

/*
 * Keeps one XML chat log per contact in HistoryPath, named by the contact's GUID, and renders it
 * as HTML for a browser view. Add appends message elements with Type, Date and Time attributes
 * under LanimHistory/Log, and creates the file on first use. Load renders the whole log, while the
 * Filter overloads and LoadItems pick subsets with LINQ over a cached XDocument. Every rendering
 * path HTML-encodes names and text and applies TextFormatter smiley replacement, and WriteToFile
 * wraps the result in a page under ./temp. HistoryPath must be set before construction, and Load
 * or Add must run before any Filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Xml;
using System.Globalization;

namespace Model
{
    /// <summary>
    /// Zajistuje operace s historii
    /// </summary>
    public class History
    {
        /// <summary>
        /// XmlDocument serves appends and the full load; the XDocument copy serves the LINQ filters
        /// and is set by Load and renewed by Add.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Full path of this contact's log: HistoryPath combined with the GUID plus .xml.
        /// </summary>
        private string _fileName;
        private User _contact;
        private XDocument _linqXML;

        /// <summary>
        /// Directory for all log files. It is read only in the constructor, so changing it later
        /// does not move an existing instance's file.
        /// </summary>
        public static string HistoryPath { get; set; }
        /// <summary>
        /// Stylesheet path placed in each generated page's link. It is prefixed with ../ because
        /// the page is written inside ./temp.
        /// </summary>
        public static string HistoryCssPath { get; set; }
        /// <summary>
        /// Gates Add only; loading and filtering work regardless of this value.
        /// </summary>
        public static bool Allowed { get; set; }

        #region History

        /// <summary>
        /// Zajistuje operace s historii
        /// </summary>
        /// <param name="contact">Kontakt k provádění operací historie</param>
        public History(User contact)
        {
            // The file is named by GUID, so a contact keeps the same log even if its name differs.
            this._fileName = contact.UserGUID.ToString() + ".xml";

            // Path.Combine throws if HistoryPath is still null, so it must be assigned before the
            // first History is created.
            this._fileName = Path.Combine(HistoryPath, this._fileName);

            this._contact = contact;
            this._xmlDoc = new XmlDocument();
            // Keeps XmlDocument loads from resolving external DTDs or entities.
            this._xmlDoc.XmlResolver = null;
        }
        /// <summary>
        /// Filtruje historii podle datumu
        /// </summary>
        /// <param name="date">Datum, podle kterého se filtruje</param>
        /// <param name="filter">Filtr</param>
        public void Filter(DateTime date, DateFilter filter)
        {
            IEnumerable<XElement> items = null;
            switch (filter)
            {
                
                case DateFilter.Year:
                    // Needs _linqXML from an earlier Load or Add. The queries are lazy and run
                    // inside MakeHTML below. Each one compares only the stored Date attribute, so
                    // the time part of date and the Time attribute play no role.
                    items = from c in _linqXML.Descendants("message")
                            where ParseDate(c.Attribute("Date").Value).Year == date.Year
                            select c;

                    break;
                case DateFilter.Month:
                    items = from c in _linqXML.Descendants("message")
                            where ParseDate(c.Attribute("Date").Value).Year == date.Year
                            && ParseDate(c.Attribute("Date").Value).Month == date.Month
                            select c;

                    break;
                case DateFilter.Day:
                    items = from c in _linqXML.Descendants("message")
                            where ParseDate(c.Attribute("Date").Value).Year == date.Year
                            && ParseDate(c.Attribute("Date").Value).Month == date.Month
                            && ParseDate(c.Attribute("Date").Value).Day == date.Day
                            select c;

                    break;
            }

            // Writes to the same temp page that Load returns for this contact; the path itself is
            // not returned here.
            string messages = MakeHTML(items);
            WriteToFile(messages);
        }
        /// <summary>
        /// Filtruje historii podle klice.
        /// </summary>
        /// <param name="filter">Klic, podle ktereho se ma filtrovat</param>
        public void Filter(string filter)
        {
            // An ordinal, case-sensitive substring test on the raw message text before any
            // encoding, so searching for "<" finds messages containing a literal "<". An empty
            // filter matches every message.
            IEnumerable<XElement> items = from c in _linqXML.Descendants("message")
                                          where c.Value.Contains(filter)
                                          select c;
            string messages = MakeHTML(items);
            WriteToFile(messages);
        }
        /// <summary>
        /// Filtruje historii podle typu zpravy.
        /// </summary>
        /// <param name="type">Typ zprav, podle kterych se ma filtrovat</param>
        public void Filter(MessageTypeFilter type)
        {
            // Maps the enum to the stored Type string. Any other value leaves the empty string,
            // which matches no message written by Add, since Add writes only these two strings.
            string filter = string.Empty;
            switch (type)
            {
                case MessageTypeFilter.Incoming:
                    filter = "Incoming";
                    break;
                case MessageTypeFilter.Outcoming:
                    filter = "Outcoming";
                    break;
            }
            IEnumerable<XElement> items = from c in _linqXML.Descendants("message")
                                          where c.Attribute("Type").Value == filter
                                          select c;
            string message = MakeHTML(items);
            WriteToFile(message);
        }
        /// <summary>
        /// Vrati seznam datumu, kdy probihala konverzace. Duplicity jsou odstraneny.
        /// </summary>
        /// <returns>List datumu, kdy probihala konverzace</returns>
        public List<DateTime> GetDates()
        {
            // Reads the file from disk instead of the cached documents. It therefore works without
            // a prior Load, but throws if the log does not exist yet.
            XDocument xdoc = XDocument.Load(_fileName);
            List<DateTime> result = new List<DateTime>();
            IEnumerable<string> query = from c in xdoc.Descendants("message")
                                        select (string)c.Attribute("Date");
            // Removes duplicate raw strings before parsing. The result keeps the order in which
            // dates first appear in the file and is not sorted: dates A, A, B give [A, B].
            query = query.Distinct();
            foreach (string item in query)
            {
                result.Add(ParseDate(item));
            }

            return result;
        }
        /// <summary>
        /// Nacte celou historii.
        /// </summary>
        /// <returns>Vraci nazev naformatovaneho souboru slouzici pro zobrazeni prohlizecem</returns>
        public string Load()
        {
            // Needs UserDatabase.Create to have run, because the current user's name labels
            // outgoing lines.
            User user = UserDatabase.GetInstance().CurrentUser;
            string formattedText = string.Empty;
            try
            {
                this._xmlDoc.Load(this._fileName);
                this._linqXML = XDocument.Load(_fileName);
            }
            catch (FileNotFoundException)
            {
                // A missing file is created with an empty Log and the load runs again, so a new
                // contact renders as an empty page.
                this.Create();
                Load();
            }

            try
            {
                TextFormatter.ScanAll("..."); //trik k nacteni smileys.ini
            }
            catch (FileNotFoundException) { }

            // Renders in file order, which is append order because Add only appends.
            foreach (XmlNode node in this._xmlDoc["LanimHistory"]["Log"].ChildNodes)
            {
                // Any Type other than Incoming is rendered as outgoing and labelled with the
                // current user's name.
                if (node.Attributes["Type"].Value == "Incoming")
                {
                    formattedText += "<div class=\"divIn\">";
                    // Date and Time are shown exactly as stored, not reformatted for the current
                    // culture.
                    formattedText += string.Format("<span class=\"spanTimeIn\">{0} </span>", node.Attributes["Date"].Value + " " + node.Attributes["Time"].Value);
                    formattedText += string.Format("<span class=\"spanContactIn\">{0}: </span>", TextFormatter.HtmlEntities(_contact.UserName));
                    formattedText += string.Format("<span class=\"spanMessageIn\">{0}</span>", TextFormatter.HtmlEntities(node.InnerText));
                    formattedText += "</div>\n";
                }
                else
                {
                    formattedText += "<div class=\"divOut\">";
                    formattedText += string.Format("<span class=\"spanTimeOut\">{0} </span>", node.Attributes["Date"].Value + " " + node.Attributes["Time"].Value);
                    formattedText += string.Format("<span class=\"spanContactOut\">{0}: </span>", TextFormatter.HtmlEntities(user.UserName));
                    formattedText += string.Format("<span class=\"spanMessageOut\">{0}</span>", TextFormatter.HtmlEntities(node.InnerText));
                    formattedText += "</div>\n";
                }
            }
            // Smiley replacement runs once on the whole text; the text is already HTML-encoded,
            // so source strings must match their encoded form.
            formattedText = TextFormatter.ScanAll(formattedText);
            return this.WriteToFile(formattedText);
        }
        /// <summary>
        /// Nacte nekolik poslednich zaznamu z historie konverzace.
        /// </summary>
        /// <param name="countItems">Pocet polozek k nacteni</param>
        /// <returns>Vraci nazev naformatovaneho souboru slouzici pro zobrazeni prohlizecem</returns>
        public string LoadItems(int countItems)
        {
            // On a first call this also runs Load, which writes the full page to the temp file as
            // a side effect.
            if (_linqXML == null)
            {
                Load();
            }
            // The last countItems messages of the file, in the order of their dates.
            IEnumerable<XElement> query = from c in
                                              (_linqXML.Descendants("message")).Reverse().Take(countItems).Reverse()
                                          orderby ParseDate(c.Attribute("Date").Value)
                                          select c;

            // Returns HTML text, not a file path as Load does. OrderBy is stable, so messages from
            // the same day keep their file order. With five messages and countItems 3, messages 3
            // to 5 are taken; a count above the total takes all of them, and zero or less takes
            // none.
            return this.MakeHTML(query);
        }
        /// <summary>
        /// Pripoji zpravu na konec souboru s historii
        /// </summary>
        /// <param name="message">Zprava, kterou pripoje na konec souboru</param>
        public void Add(MessageEx message)
        {
            // When history is disabled the message is dropped silently and the file is not
            // touched.
            if (!Allowed)
            {
                return;
            }
            try
            {
                // Re-reads the file on each call, so the append starts from what is on disk.
                this._xmlDoc.Load(this._fileName);
            }
            catch (FileNotFoundException)
            {
                // Create builds the root and an empty Log, so the lookup of Log below succeeds.
                this.Create();
            }

            XmlElement log = this._xmlDoc.DocumentElement["Log"];

            XmlAttribute attrResponse = this._xmlDoc.CreateAttribute("Type");
            // Direction is decided by GUID: a message from the current user is outgoing, and
            // anything else is incoming.
            if (message.From.UserGUID == UserDatabase.GetInstance().CurrentUser.UserGUID)
            {
                attrResponse.Value = "Outcoming";
            }
            else
            {
                attrResponse.Value = "Incoming";
            }
            XmlElement xmlMessage = this._xmlDoc.CreateElement("message");
            xmlMessage.Attributes.Append(attrResponse);

            attrResponse = this._xmlDoc.CreateAttribute("Date");
            // This format is exactly what ParseDate expects. Changing one without the other makes
            // every date filter fail to parse.
            attrResponse.Value = message.Date.ToString("dd.MM.yyyy");
            xmlMessage.Attributes.Append(attrResponse);

            attrResponse = this._xmlDoc.CreateAttribute("Time");
            attrResponse.Value = message.Date.ToString("HH:mm:ss");
            xmlMessage.Attributes.Append(attrResponse);

            xmlMessage.InnerText = message.Text;
            log.AppendChild(xmlMessage);

            // Saving and then reloading keeps _linqXML in step, so the filters see the new
            // message.
            this._xmlDoc.Save(this._fileName);
            this._linqXML = XDocument.Load(this._fileName);
        }
        /// <summary>
        /// Vytvori soubor s historii
        /// </summary>
        private void Create()
        {
            // Writes the contact's name, IP and GUID as they are at creation; this class never
            // rewrites them later.
            XmlElement historyRoot = this._xmlDoc.CreateElement("LanimHistory");
            XmlElement xmlUser = this._xmlDoc.CreateElement("User");

            XmlElement userName = this._xmlDoc.CreateElement("Name");
            userName.InnerText = this._contact.UserName;
            XmlElement ip = this._xmlDoc.CreateElement("IP");
            ip.InnerText = this._contact.IP.ToString();
            XmlElement guid = this._xmlDoc.CreateElement("GUID");
            guid.InnerText = this._contact.UserGUID.ToString();
            XmlElement log = this._xmlDoc.CreateElement("Log");

            xmlUser.AppendChild(userName);
            xmlUser.AppendChild(ip);
            xmlUser.AppendChild(guid);

            historyRoot.AppendChild(xmlUser);
            historyRoot.AppendChild(log);

            this._xmlDoc.AppendChild(historyRoot);
            // Saved at once so that later loads find the file.
            this._xmlDoc.Save(this._fileName);
        }

        #endregion
        #region Private methods
        /// <summary>
        /// Reads back a date in the form that Add writes, whatever the current culture.
        /// </summary>
        private static DateTime ParseDate(string date)
        {
            // Throws FormatException for any Date that is not a two-digit day, two-digit month and
            // four-digit year separated by dots.
            return DateTime.ParseExact(date, "dd.MM.yyyy", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Zapise naformatovany text do souboru a vrátí jeho název.
        /// </summary>
        /// <param name="formattedText">Naformatovany text k zapsani</param>
        private string WriteToFile(string formattedText)
        {
            // The path is relative to the working directory, and the temp folder must already
            // exist, because FileMode.Create makes the file but not the folder. Each contact has
            // one page, and it is overwritten on every render.
            FileStream stream = new FileStream("./temp/" + _contact.UserGUID + ".tmp.html", FileMode.Create);
            TextWriter writer = new StreamWriter(stream);

            // The stylesheet link and the smiley images use ../ paths because the page lives one
            // folder below the working directory.
            string begin = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"" + @"""http://www.w3.org/TR/html4/strict.dtd""" +
                            "><html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><link rel=\"stylesheet\" type=\"text/css\" href=\"../" + HistoryCssPath +
                            "\" /></head><body>\n";

            writer.Write(begin);
            writer.Flush();
            writer.Write(formattedText);
            writer.Flush();
            writer.Close();
            stream.Close();

            // Returns the same relative path the page was written to; Load hands this path back.
            return ("./temp/" + _contact.UserGUID + ".tmp.html");
        }
        /// <summary>
        /// Namodeluje HTML z jednotlivych elementu.
        /// </summary>
        /// <param name="collection">Kolekce elementu</param>
        /// <returns>Naformatovany text s logem</returns>
        private string MakeHTML(IEnumerable<XElement> collection)
        {
            // Builds the same markup as Load, so the class names shared with the stylesheet must
            // stay identical in both.
            string formattedText = string.Empty;
            foreach (XElement item in collection)
            {
                if (item.Attribute("Type").Value == "Incoming")
                {
                    formattedText += "<div class=\"divIn\">";
                    formattedText += string.Format("<span class=\"spanTimeIn\">{0} </span>", item.Attribute("Date").Value + " " + item.Attribute("Time").Value);
                    formattedText += string.Format("<span class=\"spanContactIn\">{0}: </span>", TextFormatter.HtmlEntities(_contact.UserName));
                    formattedText += string.Format("<span class=\"spanMessageIn\">{0}</span>", TextFormatter.HtmlEntities(item.Value));
                    formattedText += "</div>\n";
                }
                else
                {
                    formattedText += "<div class=\"divOut\">";
                    formattedText += string.Format("<span class=\"spanTimeOut\">{0} </span>", item.Attribute("Date").Value + " " + item.Attribute("Time").Value);
                    // Reads the current user for every outgoing message, so UserDatabase must have
                    // been created.
                    formattedText += string.Format("<span class=\"spanContactOut\">{0}: </span>", TextFormatter.HtmlEntities(UserDatabase.GetInstance().CurrentUser.UserName));
                    formattedText += string.Format("<span class=\"spanMessageOut\">{0}</span>", TextFormatter.HtmlEntities(item.Value));
                    formattedText += "</div>\n";
                }
            }
            // Applies smiley replacement to filtered output as well as to the full load.
            return TextFormatter.ScanAll(formattedText);
        }

        #endregion
    }
}

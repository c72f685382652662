/*
 * Text helpers for the chat view: smiley substitution, HTML encoding, and readable file sizes,
 * speeds, durations and Czech month names. The static constructor fills TextList once from
 * ./smileys/smileys.ini. ScanAll then replaces each listed code with an img tag pointing into
 * ../smileys/, and RegexScan passes the text through unchanged. If the ini is missing or
 * unreadable, the list stays empty and ScanAll returns its input unchanged. FormattedText is the
 * source and replacement pair that the list stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;

namespace Model
{
    public struct FormattedText
    {
        public string source;
        public string replacement;

        public FormattedText(string source, string replacement)
        {
            this.source = source;
            this.replacement = replacement;
        }
    }
    #region TextFormatter
    /// <summary>
    /// Slouzi k formatovani proudu encapsulovanych zpráv.
    /// </summary>
    public static class TextFormatter
    {
        /// <summary>
        /// Filled once by the static constructor and never cleared. Its order is the file order,
        /// which is also the order in which replacements are applied.
        /// </summary>
        static List<FormattedText> TextList;
        const int BYTE = 1;
        const int KBYTE = 1024;
        const int MBYTE = 1024 * 1024;

        /// <summary>
        /// Runs before the first use of any member. Any exception from LoadSmileys is swallowed,
        /// leaving the list empty or holding only the pairs read before the failure.
        /// </summary>
        static TextFormatter()
        {
            TextList = new List<FormattedText>();

            try
            {
                LoadSmileys(); //Nacist smileys
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Naformatuje zpravu do HTML
        /// </summary>
        /// <param name="input">Vstupni zprava</param>
        /// <returns>Naformatovana zprava</returns>
        public static string ScanAll(string input)
        {
            // Replacement runs before RegexScan. History passes text that is already HTML-encoded,
            // so the inserted img tags are not encoded again.
            input = Replace(input);

            input = RegexScan(input);

            return input;
        }
        /// <summary>
        /// Nahradi ve vstupnim retezci retezec typu x za retezec nahrady, viz SmileyCollection
        /// </summary>
        /// <param name="input">Vstpuni retezec</param>
        /// <returns>Formatovany vystup</returns>
        public static string Replace(string input)
        {
            foreach (FormattedText item in TextList)
            {
                // Each pair runs over the whole text in list order with ordinal matching. If a
                // shorter code such as :- is listed before :-), every :-) loses its first two
                // characters to the shorter image. Later pairs also search text inserted by
                // earlier ones.
                input = input.Replace(item.source, item.replacement);
            }
            return input;
        }
        /// <summary>
        /// Vraci vstupni text beze zmeny.
        /// </summary>
        /// <param name="input">Vstupni text</param>
        /// <returns>Vstupni text</returns>
        public static string RegexScan(string input)
        {
            return input;
        }
        /// <summary>
        /// Konvertuje entity na prislusne HTML znaky
        /// </summary>
        /// <param name="input">Vstupni retezec</param>
        /// <returns>Naformatovany retezec</returns>
        public static string HtmlEntities(string input)
        {
            // Encodes characters such as &, < and > and quotes into entities.
            return HttpUtility.HtmlEncode(input);
        }
        /// <summary>
        /// Naformatuje velikost v bytech na velikost v <KBYTE, MBYTE, BYTE>
        /// </summary>
        /// <param name="size">Velikost v bytech</param>
        /// <returns>Naformatovana velikost</returns>
        public static string FileSizeToString(long size)
        {
            double fileSize;
            string addString;

            // The thresholds are binary: 1024 bytes is 1 KB and 1048576 is 1 MB. For example, 1536
            // gives 1536 / 1024 = 1.5, printed as 1.5 KB, while 1023 stays 1023 B. The number is
            // rounded to two places and printed with the current culture's decimal separator.
            if (size >= MBYTE)
            {
                fileSize = size / ((double)MBYTE);
                addString = " MB";
            }
            else if (size >= KBYTE)
            {
                fileSize = size / ((double)KBYTE);
                addString = " KB";
            }
            else
            {
                fileSize = size;
                addString = " B";
            }
            return Math.Round(fileSize, 2) + addString;
        }
        /// <summary>
        /// Naformatuje velikost v bytech na velikost v <KBYTE, MBYTE, BYTE>/s
        /// </summary>
        /// <param name="size">Velikost v bytech</param>
        /// <returns>Naformatovana velikost</returns>
        public static string FileSpeedToString(int size)
        {
            double fileSize;
            string addString;

            // Uses the same thresholds as FileSizeToString for an int rate in bytes per second, so
            // 2621440 gives 2.5 MB/s.
            if (size >= MBYTE)
            {
                fileSize = size / ((double)MBYTE);
                addString = " MB/s";
            }
            else if (size >= KBYTE)
            {
                fileSize = size / ((double)KBYTE);
                addString = " KB/s";
            }
            else
            {
                fileSize = size;
                addString = " B/s";
            }
            return Math.Round(fileSize, 2) + addString;
        }
        /// <summary>
        /// Naformatuje sekundy na format HH:mm:ss
        /// </summary>
        /// <param name="intseconds">Sekudny</param>
        /// <returns>Naformatovany cas</returns>
        public static string IntToTimeString(int intseconds)
        {
            int h, m, s;
            string strRetVal = string.Empty;
            // For example, 3725 seconds gives h = 1, m = 3725 % 3600 / 60 = 2 and s = 5, printed
            // as 01:02:05. Below one hour the hours are dropped, so 125 gives 02:05. Hours above
            // 99 simply print more digits.
            h = intseconds / 3600;
            m = intseconds % 3600 / 60;
            s = intseconds % 3600 % 60;
            if (h > 0)
                strRetVal += h.ToString("D2") + ":";
            strRetVal += m.ToString("D2") + ":";
            strRetVal += s.ToString("D2");
            return strRetVal;
        }
        /// <summary>
        /// Nacte data smileys.ini do kolekce TextList
        /// </summary>
        private static void LoadSmileys()
        {
            // Captures two quoted fields on each line: the image file name, then its codes
            // separated by single spaces. Lines without that shape are skipped.
            string smileyIni = "\"([^\"]+)\", \"([^\"]+)";
            FileStream stream = null;
            TextReader reader = null;

            try
            {
                // The path is relative to the working directory. The catch only rethrows, so a
                // missing file reaches the static constructor, which swallows it.
                stream = new FileStream("./smileys/smileys.ini", FileMode.Open, FileAccess.Read);
                reader = new StreamReader(stream);
            }
            catch (FileNotFoundException) { throw; }
            string line = string.Empty;
            string image = string.Empty;
            string codes = string.Empty;
            while ((line = reader.ReadLine()) != null)
            {
                Regex objRegex = new Regex(smileyIni, RegexOptions.CultureInvariant);
                MatchCollection matches = objRegex.Matches(line);
                if (matches.Count > 0)
                {
                    image = matches[0].Groups[1].Value;
                    codes = matches[0].Groups[2].Value;
                    //Jedna ikona muze mit vice text reprezentaci.
                    foreach (string code in codes.Split(' '))
                    {
                        // Each code on a line maps to the same img tag, so a line with the codes
                        // :) and :-) adds two pairs. The image path ../smileys/ is relative to the
                        // pages that History writes into ./temp.
                        TextList.Add(new FormattedText(code, "<img src=\"../smileys/" + image + "\" />"));
                    }
                }
            }

            reader.Close();
            stream.Close();
        }

        public static string intToMonth(int month)
        {
            string[] months = { "leden", "únor", "březen", "duben", "květen", "červen", "červenec", "srpen", "září", "říjen", "listopad", "prosinec" };
            // Accepts 1 to 12, where 1 maps to the first name in the array; any other number
            // throws.
            if (!(month > 0 && month < 13))
            {
                throw new ArgumentOutOfRangeException("month", "Month number must be between 1 and 12");
            }
            return months[month - 1];
        }

        public static int monthToInt(string month)
        {
            string[] months = { "leden", "únor", "březen", "duben", "květen", "červen", "červenec", "srpen", "září", "říjen", "listopad", "prosinec" };
            List<string> monthsList = new List<string>();
            monthsList.AddRange(months);
            // An exact, case-sensitive match against the same lowercase names. The result is the
            // 1-based position, so the first name gives 1.
            if (!monthsList.Contains(month))
            {
                throw new ArgumentException("Incorrect month");
            }

            return monthsList.IndexOf(month) + 1;
        }
    }
    #endregion
}

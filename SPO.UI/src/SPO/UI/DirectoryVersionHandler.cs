/*
 * Checks that an available directory version covers a requested one, and reads versions from the
 * DV attribute of an XML root. IsValid parses both dotted strings into integer parts and compares
 * them part by part. Each rejection shows an asynchronous error message and returns false.
 * IsValidFromFile feeds IsValid a version read from a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;


namespace SPO.UI
{
    public class DirectoryVersionHandler
    {
        public static bool IsValid(string _availableVersion, string _requestedVersion)
        {
            // Equal strings pass before any parsing, so two identical strings that would fail to
            // parse still count as valid.
            if (_availableVersion == _requestedVersion) return true;
            int j;
            List<int> list = new List<int>();
            // A null string, a non-numeric part or a part beyond int range throws here and ends as
            // the format error; empty parts are skipped, so "1..2" parses as 1, 2.
            try
            {
                foreach (string item in _availableVersion.Split(new char[] { '.' }))
                {
                    if (item != String.Empty)
                        list.Add(int.Parse(item));
                }
            }
            catch (Exception)
            {
                Message.ShowAsync("Доступная версия справочников имеет неверный формат", "Ошибка");
                return false;
            }
            List<int> list2 = new List<int>();
            try
            {
                foreach (string item in _requestedVersion.Split(new char[] { '.' }))
                {
                    if (item != String.Empty)
                        list2.Add(int.Parse(item));
                }
            }
            catch (Exception)
            {
                Message.ShowAsync("Необходимая версия справочников имеет неверный формат", "Ошибка");
                return false;
            }
            // Rejected only after parsing, e.g. for a string made only of dots.
            if (list.Count == 0)
            {
                Message.ShowAsync("Доступная версия справочников не задана", "Ошибка");
                return false;
            }
            if (list2.Count == 0)
            {
                Message.ShowAsync("Необходимая версия справочников не задана", "Ошибка");
                return false;
            }

            // The first differing part decides, so available 2.3 against requested 2.1.9 passes at
            // the second part, and available 2.1.5 against 2.3 fails there.
            for (j = 0; j < list2.Count; j++)
            {
                // The requested version has more parts than the available one. Extra zero parts
                // count as equal, so 1.2 against 1.2.0 passes; a non-zero extra part fails.
                if (j >= list.Count)
                {
                    if (list2[j] == 0)
                        continue;
                    Message.ShowAsync("Необходимая версия больше доступной", "Ошибка");
                    return false;
                }
                if (list2[j] > list[j])
                {
                    Message.ShowAsync("Необходимая версия больше доступной", "Ошибка");
                    return false;
                }
                else if (list2[j] < list[j])
                    return true;
            }


            // Every requested part matched, so extra available parts don't matter: 1.2.7 satisfies
            // 1.2.
            return true;
        }

        static XmlReaderSettings SafeReaderSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
        }

        public static string GetDirectoryVersionFromFile(string filePath)
        {
            XDocument document;
            using (XmlReader reader = XmlReader.Create(filePath, SafeReaderSettings()))
                document = XDocument.Load(reader);
            // Strips newlines and spaces and turns each non-overlapping ".." into "."; if the root
            // has no DV attribute, Attribute returns null and .Value throws
            // NullReferenceException.
            return document.Root.Attribute("DV").Value.Replace("\n", "").Replace(" ", "").Replace("..", ".");
        }
        internal static bool IsValidFromFile(string _availableVersion, string _filePath)
        {
            string _requestedVersion = GetDirectoryVersionFromFile(_filePath);
            return IsValid(_availableVersion, _requestedVersion);
        }
        internal static string GetDirectoryVersion(string _model)
        {
            XDocument document;
            // Same reading as GetDirectoryVersionFromFile, but the XML comes from the _model
            // string instead of a file.
            using (XmlReader reader = XmlReader.Create(new StringReader(_model), SafeReaderSettings()))
                document = XDocument.Load(reader);
            return document.Root.Attribute("DV").Value.Replace("\n", "").Replace(" ", "").Replace("..", ".");
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace TransferUI.Utilities
{
    /// <summary>
    /// Reads the program's texts, messages, links and image paths from the language file
    /// (Language/en-US.xml beside the program) and hands them out by key.
    /// </summary>
    public static class LanguageResManager
    {
        static Dictionary<string, string> _resources;
        static readonly object _locker = new object();

        /// <summary>
        /// Culture of the loaded language file, such as "en-US".
        /// </summary>
        public static string Culture { get; private set; }

        /// <summary>
        /// The text for a key; an unknown key gives an empty string.
        /// </summary>
        public static string GetResourceValue(string key)
        {
            lock (_locker)
            {
                if (_resources == null)
                {
                    Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "en-US.xml"));
                }
            }
            string value;
            if (key != null && _resources.TryGetValue(key, out value))
            {
                return value;
            }
            return string.Empty;
        }

        static void Load(string path)
        {
            _resources = new Dictionary<string, string>();
            XElement root = XDocument.Load(path).Root;
            Culture = (string)root.Attribute("Culture");
            foreach (XElement text in root.Elements("Text"))
            {
                _resources[(string)text.Attribute("Key")] = text.Value;
            }
        }
    }
}

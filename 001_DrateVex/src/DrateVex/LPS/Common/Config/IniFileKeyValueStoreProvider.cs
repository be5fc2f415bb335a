/*
 * Keeps an INI file in memory as a map of sections to key/value maps, with both section and key
 * names matched case-insensitively. The constructor fills the map once from the file. Read and
 * Write touch only this memory. Nothing reaches disk until Save rewrites the whole file from it,
 * so every section that was loaded or written is written back, even one no longer used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DrateVex.LPS.Common.Config
{
    /// <summary>
    /// Section, key, value storage in an INI file: read whole when created, written whole by Save.
    /// </summary>
    public class IniFileKeyValueStoreProvider : IKeyValueStoreProvider
    {
        private readonly string fileName;
        private readonly Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniFileKeyValueStoreProvider(string fileName)
        {
            this.fileName = fileName;
            // A missing file is not an error: the store starts empty, and Save creates the file.
            if (!File.Exists(fileName))
                return;
            Dictionary<string, string> section = null;
            foreach (var line in File.ReadAllLines(fileName))
            {
                var t = line.Trim();
                // Lines before the first header are skipped, and so are lines without '='. The key
                // is trimmed, and the value is everything after the first '=', so "Count = 3"
                // gives key "Count" and value " 3". A repeated key keeps its last value.
                if (t.StartsWith("[") && t.EndsWith("]"))
                    section = GetSection(t.Substring(1, t.Length - 2));
                else if (section != null && t.Contains("="))
                    section[t.Substring(0, t.IndexOf('=')).Trim()] = t.Substring(t.IndexOf('=') + 1);
            }
        }

        public string Read(string section, string key)
        {
            string value;
            // A missing section or key reads as "", never as null.
            return sections.ContainsKey(section) && sections[section].TryGetValue(key, out value) ? value : "";
        }

        public void Write(string section, string key, string value)
        {
            GetSection(section)[key] = value ?? "";
        }

        public void Save()
        {
            // The full path is taken first so that a bare file name still yields a folder to
            // create.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            File.WriteAllLines(fileName, sections.SelectMany(s =>
                new[] { "[" + s.Key + "]" }.Concat(s.Value.Select(kv => kv.Key + "=" + kv.Value))));
        }

        private Dictionary<string, string> GetSection(string name)
        {
            if (!sections.ContainsKey(name))
                sections[name] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return sections[name];
        }
    }
}

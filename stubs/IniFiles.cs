// Stand-in for the host's INI file library: a plain INI reader (sections, `key = value` entries,
// ';' comments), section and key lookups ignoring case.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PELTELOR.ElreVia.IniFiles
{
    public class IniSectionEntry
    {
        private readonly string _value;

        internal IniSectionEntry(string key, string value)
        {
            Key = key;
            _value = value;
        }

        internal string Key { get; }

        public string GetValue() => _value;
    }

    public class IniSection
    {
        // Entries keep file order; a repeated key keeps its first value.
        private readonly List<IniSectionEntry> _entries = new List<IniSectionEntry>();
        private readonly Dictionary<string, IniSectionEntry> _byKey =
            new Dictionary<string, IniSectionEntry>(StringComparer.OrdinalIgnoreCase);

        internal IniSection(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        internal IList<IniSectionEntry> Entries => _entries.AsReadOnly();

        public IniSectionEntry GetSectionEntry(string key)
        {
            _byKey.TryGetValue(key, out IniSectionEntry entry);
            return entry;
        }

        internal void Add(string key, string value)
        {
            var entry = new IniSectionEntry(key, value);
            _entries.Add(entry);
            if (!_byKey.ContainsKey(key))
                _byKey.Add(key, entry);
        }
    }

    public class IniFile
    {
        // A repeated section name continues the first section of that name.
        private readonly Dictionary<string, IniSection> _sections =
            new Dictionary<string, IniSection>(StringComparer.OrdinalIgnoreCase);
        private readonly List<IniSection> _order = new List<IniSection>();

        public IniFile(Stream stream)
            : this(new StreamReader(stream))
        {
        }

        public IniFile(TextReader reader)
        {
            IniSection current = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line[0] == ';')
                    continue;
                if (line[0] == '[')
                {
                    int end = line.IndexOf(']');
                    string name = (end > 0 ? line.Substring(1, end - 1) : line.Substring(1)).Trim();
                    if (!_sections.TryGetValue(name, out current))
                    {
                        current = new IniSection(name);
                        _sections.Add(name, current);
                        _order.Add(current);
                    }
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current == null || eq <= 0)
                    continue;
                current.Add(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
            }
        }

        internal IList<IniSection> Sections => _order.AsReadOnly();

        /// <summary>The section, or null when the file has none of that name.</summary>
        public IniSection ReadSection(string section)
        {
            _sections.TryGetValue(section, out IniSection found);
            return found;
        }

        public IniSection Find(string section) => ReadSection(section);

        public string ReadString(string section, string key, string defaultValue)
        {
            IniSectionEntry entry = ReadSection(section)?.GetSectionEntry(key);
            return entry != null ? entry.GetValue() : defaultValue;
        }

        public int ReadInt(string section, string key, int defaultValue)
        {
            return TryParseInt(ReadString(section, key, null), out long value) ? (int)value : defaultValue;
        }

        // Parses decimal or 0x hex text.
        private static bool TryParseInt(string text, out long value)
        {
            value = 0;
            if (text == null)
                return false;
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return long.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
            return long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
        }
    }
}

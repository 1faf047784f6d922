// Stand-in for the MadMilkman.Ini library (not served by any registry here): only the members
// that the project calls. It really reads and writes INI text: [section] headers and key=value
// lines; comment and blank lines are kept in place on save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MadMilkman.Ini
{
    public class IniFile
    {
        private IniSectionCollection sections;
        private readonly List<string> leadingLines = new List<string>();

        public IniSectionCollection Sections => sections ?? (sections = new IniSectionCollection());

        public void Load(string filePath)
        {
            sections = new IniSectionCollection();
            leadingLines.Clear();
            IniSection current = null;
            foreach (var line in File.ReadAllLines(filePath))
            {
                var trimmed = line.Trim();
                if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                {
                    current = Sections.Add(trimmed.Substring(1, trimmed.Length - 2).Trim());
                    continue;
                }

                var separator = trimmed.IndexOf('=');
                var isComment = trimmed.Length == 0 || trimmed[0] == ';' || trimmed[0] == '#';
                if (current == null)
                {
                    leadingLines.Add(line);
                }
                else if (isComment || separator < 0)
                {
                    current.Keys.AddLine(line);
                }
                else
                {
                    current.Keys.Add(trimmed.Substring(0, separator).Trim(), trimmed.Substring(separator + 1).Trim());
                }
            }
        }

        public void Save(string filePath)
        {
            var lines = new List<string>(leadingLines);
            foreach (var section in Sections)
            {
                lines.Add("[" + section.Name + "]");
                lines.AddRange(section.Keys.ToLines());
            }

            File.WriteAllLines(filePath, lines);
        }
    }

    public class IniSection
    {
        internal IniSection(string name)
        {
            Name = name;
            Keys = new IniKeyCollection();
        }

        public string Name { get; }

        public IniKeyCollection Keys { get; }
    }

    public class IniKey
    {
        internal IniKey(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; set; }
    }

    public class IniSectionCollection : IEnumerable<IniSection>
    {
        private readonly List<IniSection> items = new List<IniSection>();

        public IniSection this[string name] => items.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string name) => this[name] != null;

        public IniSection Add(string name)
        {
            var section = new IniSection(name);
            items.Add(section);
            return section;
        }

        public IEnumerator<IniSection> GetEnumerator() => items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class IniKeyCollection
    {
        // each entry is a key, or a comment or blank line (kept as text) where the key is null
        private readonly List<Tuple<IniKey, string>> entries = new List<Tuple<IniKey, string>>();

        public IniKey this[string name] => entries.Select(e => e.Item1).FirstOrDefault(k => k != null && string.Equals(k.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string name) => this[name] != null;

        public IniKey Add(string name, string value)
        {
            var key = new IniKey(name, value);
            entries.Add(Tuple.Create(key, (string)null));
            return key;
        }

        internal void AddLine(string line) => entries.Add(Tuple.Create((IniKey)null, line));

        internal IEnumerable<string> ToLines() => entries.Select(e => e.Item1 == null ? e.Item2 : e.Item1.Name + "=" + e.Item1.Value);
    }
}

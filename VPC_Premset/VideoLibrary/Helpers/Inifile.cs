using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace de.belderio.VideoLibrary.Helpers
{
    /// <summary>
    /// Reads and writes an ini file ([Section] lines, key=value lines) in the manner of the Windows profile functions:
    /// sections and keys are found regardless of case, a missing value gives the default. Open reads the file into
    /// memory, Close writes it back when it was opened for writing.
    /// </summary>
    public class Inifile
    {
        /// <summary>
        /// Read (readOnly, EXISTING): the file must exist and is not written.
        /// Write (writeOnly, ModeWriteFile, AlwaysOpen, AlwaysCreate): the file is opened or created, its entries kept.
        /// Overwrite: the file starts empty.
        /// </summary>
        public enum Modes
        {
            Read = 0,
            readOnly = Read,
            EXISTING = Read,
            Write = 1,
            writeOnly = Write,
            ModeWriteFile = Write,
            AlwaysOpen = Write,
            AlwaysCreate = Write,
            Overwrite = 2
        }

        private string fileName;
        private List<string> lines;
        private bool writable;

        public bool Open(string fileName)
        {
            return Open(fileName, Modes.Read);
        }

        /// <summary>
        /// Read returns whether the file exists. Write and Overwrite return true when the file or
        /// its folder exists, or when the name has no folder. Overwrite ignores the existing
        /// content.
        /// </summary>
        public bool Open(string fileName, Modes mode)
        {
            this.fileName = fileName;
            lines = new List<string>();
            writable = mode != Modes.Read;
            bool exists = File.Exists(fileName);
            if (exists && mode != Modes.Overwrite)
            {
                lines.AddRange(File.ReadAllLines(fileName));
            }
            if (!writable)
            {
                return exists;
            }
            // Backslashes are converted so that the folder check also works where the separator is
            // '/'.
            string folder = Path.GetDirectoryName(fileName.Replace('\\', Path.DirectorySeparatorChar));
            return exists || folder == "" || Directory.Exists(folder);
        }

        /// <summary>
        /// Writes the file if it was opened for writing; false if it could not be written.
        /// </summary>
        public bool Close()
        {
            // A read-only Close always returns true. After Close, the file must be opened again
            // before any read or write.
            bool written = true;
            if (writable && lines != null)
            {
                try
                {
                    File.WriteAllLines(fileName, lines.ToArray());
                }
                catch (Exception)
                {
                    written = false;
                }
            }
            lines = null;
            writable = false;
            return written;
        }

        public string ReadString(string section, string key, string defaultValue)
        {
            int index = FindKey(section, key);
            if (index < 0)
            {
                return defaultValue;
            }
            string line = lines[index];
            // The value is everything after the first '=', trimmed; "a=b=c" gives "b=c".
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// The leading integer of the value, as GetPrivateProfileInt reads it.
        /// </summary>
        public int ReadInt(string section, string key, int defaultValue)
        {
            // Example: "42abc" gives 42. "abc", and "99999999999" (overflow), give the default.
            Match match = Regex.Match(ReadString(section, key, ""), @"^[-+]?\d+");
            int value;
            if (match.Success && int.TryParse(match.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        public double ReadDouble(string section, string key, double defaultValue)
        {
            double value;
            // Invariant culture: "1.5" parses, while "1,5" gives the default.
            if (double.TryParse(ReadString(section, key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// The index-th (1-based) item of a value holding a ';' separated list; the default if there is none.
        /// </summary>
        public string ReadMultiString(string section, string key, int index, string defaultValue)
        {
            string value = ReadString(section, key, "");
            string[] items = value.Split(';');
            // An empty value gives the default. With "a; b;c", index 2 gives "b". An empty item,
            // as in "a;;c", gives "".
            if (value == "" || index < 1 || index > items.Length)
            {
                return defaultValue;
            }
            return items[index - 1].Trim();
        }

        public void WriteString(string section, string key, string value)
        {
            // key and value are written untrimmed, but ReadString trims what it returns.
            string line = key + "=" + value;
            int index = FindKey(section, key);
            if (index >= 0)
            {
                lines[index] = line;
                return;
            }
            int sectionIndex = FindSection(section);
            if (sectionIndex < 0)
            {
                // A new section goes at the end, after one blank line, unless the file is empty or
                // already ends blank.
                if (lines.Count > 0 && lines[lines.Count - 1].Trim() != "")
                {
                    lines.Add("");
                }
                lines.Add("[" + section + "]");
                lines.Add(line);
                return;
            }
            int last = sectionIndex;
            // The new key goes after the last non-blank line of the section, so blank lines before
            // the next section stay below it.
            for (int i = sectionIndex + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                if (lines[i].Trim() != "")
                {
                    last = i;
                }
            }
            lines.Insert(last + 1, line);
        }

        public void WriteInt(string section, string key, int value)
        {
            WriteString(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteDouble(string section, string key, double value, int decimals)
        {
            // Example: 3.14159 with decimals 2 is written as "3.14".
            WriteString(section, key, value.ToString("F" + decimals, CultureInfo.InvariantCulture));
        }

        private static bool IsSection(string line)
        {
            string text = line.Trim();
            return text.StartsWith("[") && text.EndsWith("]");
        }

        private int FindSection(string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                // The name between the brackets is trimmed and compared without case, so "[ Video
                // ]" matches "video".
                if (IsSection(text) && string.Equals(text.Substring(1, text.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private int FindKey(string section, string key)
        {
            int sectionIndex = FindSection(section);
            if (sectionIndex < 0)
            {
                return -1;
            }
            for (int i = sectionIndex + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                int equals = lines[i].IndexOf('=');
                // equals > 0 skips lines that begin with '='. Lines that begin with ';' are
                // comments. With duplicate keys, the first one wins.
                if (equals > 0 && !lines[i].TrimStart().StartsWith(";")
                    && string.Equals(lines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}

using System.Collections.Generic;
using System.IO;

namespace IniFileClass
{
    /// <summary>
    /// ini配置文件读写
    /// </summary>
    public class IniFile
    {
        private readonly string mPath;

        public IniFile(string path)
        {
            mPath = path;
        }

        /// <summary>
        /// 读取键值，没有时返回空字符串
        /// </summary>
        public string IniReadValue(string section, string key)
        {
            List<string> lines = ReadLines();
            int index = FindKey(lines, section, key);
            // The value is everything after the first '=', trimmed. A missing file, section or key
            // gives "".
            return index < 0 ? "" : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// 写入键值，没有节或键时添加
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int index = FindKey(lines, section, key);
            if (index >= 0)
                lines[index] = key + "=" + value;
            else
            {
                // A new key goes directly after its section header. A missing section is appended
                // at the end. The whole file is rewritten on every call.
                int sectionIndex = lines.FindIndex(l => l.Trim().Equals("[" + section + "]"));
                if (sectionIndex < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionIndex = lines.Count - 1;
                }
                lines.Insert(sectionIndex + 1, key + "=" + value);
            }
            File.WriteAllLines(mPath, lines);
        }

        private List<string> ReadLines()
        {
            return File.Exists(mPath) ? new List<string>(File.ReadAllLines(mPath)) : new List<string>();
        }

        /// <summary>
        /// Section and key names must match exactly and case-sensitively after trimming, and the
        /// first match in the section wins. Lines before any section header belong to no section.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                    inSection = line.Equals("[" + section + "]");
                else if (inSection && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(key))
                    return i;
            }
            return -1;
        }
    }
}

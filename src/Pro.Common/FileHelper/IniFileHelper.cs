using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Pro.Common.FileHelper
{
    /// <summary>
    /// INI 设置文件: [节] 下的 键=值, UTF-8 文本
    /// </summary>
    public class IniFileHelper
    {
        private static readonly object mLock = new object();
        private readonly string mPath;

        public IniFileHelper(string aPath)
        {
            mPath = aPath;
        }

        public string ReadString(string aSection, string aKey, string aDefault)
        {
            lock (mLock)
            {
                List<string> aLines = ReadLines();
                int aIndex = FindKey(aLines, aSection, aKey);
                return aIndex < 0 ? aDefault : aLines[aIndex].Substring(aLines[aIndex].IndexOf('=') + 1);
            }
        }

        public void WriteString(string aSection, string aKey, string aValue)
        {
            lock (mLock)
            {
                List<string> aLines = ReadLines();
                int aIndex = FindKey(aLines, aSection, aKey);
                if (aIndex >= 0)
                {
                    aLines[aIndex] = aKey + "=" + aValue;
                }
                else
                {
                    int aSectionIndex = aLines.FindIndex(l => l.Trim() == "[" + aSection + "]");
                    if (aSectionIndex < 0)
                    {
                        aLines.Add("[" + aSection + "]");
                        aSectionIndex = aLines.Count - 1;
                    }
                    aLines.Insert(aSectionIndex + 1, aKey + "=" + aValue);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mPath)));
                File.WriteAllLines(mPath, aLines, Encoding.UTF8);
            }
        }

        private List<string> ReadLines()
        {
            return File.Exists(mPath) ? new List<string>(File.ReadAllLines(mPath, Encoding.UTF8)) : new List<string>();
        }

        /// <summary>
        /// 键所在的行, 没有时 -1
        /// </summary>
        private static int FindKey(List<string> aLines, string aSection, string aKey)
        {
            bool aInSection = false;
            for (int i = 0; i < aLines.Count; i++)
            {
                string aLine = aLines[i].Trim();
                if (aLine.StartsWith("[") && aLine.EndsWith("]"))
                {
                    aInSection = string.Equals(aLine, "[" + aSection + "]", StringComparison.OrdinalIgnoreCase);
                }
                else if (aInSection && aLine.Contains("=") && string.Equals(aLine.Substring(0, aLine.IndexOf('=')).Trim(), aKey, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}

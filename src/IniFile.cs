using System;
using System.Collections.Generic;
using System.IO;

namespace INI
{
    /// <summary>
    /// Arquivo de configuração no formato INI do Windows: linhas [Secao] e Chave=Valor.
    /// </summary>
    public class IniFile
    {
        string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        // Writes Key=Value in place when the key is there, else adds it at the end of its section,
        // or adds the section at the end of the file. Every other line stays.
        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            int end;
            int found = Find(lines, Section, Key, out end);
            if (found >= 0)
            {
                lines[found] = Key + "=" + Value;
            }
            else if (end >= 0)
            {
                lines.Insert(end, Key + "=" + Value);
            }
            else
            {
                lines.Add("[" + Section + "]");
                lines.Add(Key + "=" + Value);
            }
            File.WriteAllLines(path, lines);
        }

        // A missing file, section or key reads as "".
        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            string[] lines = File.ReadAllLines(path);
            int end;
            int found = Find(lines, Section, Key, out end);
            return found >= 0 ? lines[found].Substring(lines[found].IndexOf('=') + 1).Trim() : "";
        }

        // Gives the line of Key in Section, or -1; end is the line after the section's last entry,
        // or -1 when the section is missing. Names are compared without case, as Windows does.
        static int Find(IList<string> lines, string Section, string Key, out int end)
        {
            bool inSection = false;
            end = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = String.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        end = i + 1;
                    }
                }
                else if (inSection && line.Length > 0)
                {
                    end = i + 1;
                    int equals = line.IndexOf('=');
                    if (equals > 0 && String.Equals(line.Substring(0, equals).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}

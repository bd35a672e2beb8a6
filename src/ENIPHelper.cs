using System.IO;
using System.Text;
using PELTELOR.ElreVia.IniFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// Reading of CIP (EtherNet/IP and DeviceNet) EDS files.
    /// </summary>
    internal static class ENIPHelper
    {
        /// <summary>
        /// Reads a CIP EDS as an INI file: '$' comments are dropped (a '$' inside quotes is text),
        /// each entry runs to its ';' across lines and becomes one line without the ';', and quoted
        /// text is kept as it is.
        /// </summary>
        public static IniFile LoadCIPEDS(TextReader reader)
        {
            StringBuilder sbIni = new StringBuilder();
            StringBuilder sbEntry = new StringBuilder();
            string stLine;
            while ((stLine = reader.ReadLine()) != null)
            {
                bool bQuoted = false;
                foreach (char c in stLine)
                {
                    if (!bQuoted && c == '$')
                    {
                        break;
                    }
                    if (!bQuoted && c == ';')
                    {
                        sbIni.AppendLine(sbEntry.ToString().Trim());
                        sbEntry.Clear();
                        continue;
                    }
                    if (c == '"')
                    {
                        bQuoted = !bQuoted;
                    }
                    sbEntry.Append(c);
                }
                // A section name stands on a line of its own, without a ';'.
                if (sbEntry.ToString().Trim().StartsWith("["))
                {
                    sbIni.AppendLine(sbEntry.ToString().Trim());
                    sbEntry.Clear();
                }
                else
                {
                    sbEntry.Append(' ');
                }
            }
            sbIni.Append(sbEntry.ToString().Trim());
            return new IniFile(new StringReader(sbIni.ToString()));
        }
    }
}

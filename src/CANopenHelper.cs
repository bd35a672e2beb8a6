/*
 * Turns the INI tool sections and the EDS/DCF data of a CANopen device into inputs for a device
 * description builder. CreateDeviceIconFile writes an icon to a temp file, and BuildDeviceIcon
 * registers that path with the builder. GetToolSection gathers the numbered tool sections, which
 * GetSDOTimeout and GetUserSDO then scan in list order. GetDCFSDOList walks the objects from index
 * 0x2000 up, plus the fixed objects of configured modules. It keeps only the entries for which
 * DCFParameterValueAvailable finds a DCF value that differs from the default, and returns keys
 * such as "2001sub3" or "2100".
 */
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsFiles;
using PELTELOR.ElreVia.IniFiles;
using PELTELOR.ElreVia.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    public static class CANopenHelper
    {
        /// <summary>
        /// Create device icon file in temp path
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="stIcon"></param>
        /// <returns></returns>
        public static string CreateDeviceIconFile(Icon icon, string stIcon)
        {
            // Stays null when there is no icon or saving fails, so callers can tell that no file
            // is usable.
            string stFile = null;

            if (icon != null)
            {
                // The temp directory is joined directly with stIcon, so stIcon must be a bare file
                // name; FileMode.Create overwrites a file of the same name left from an earlier
                // run.
                stFile = System.IO.Path.GetTempPath() + stIcon;
                using (AuthFileStream stream = AuthFile.Open(stFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // A failing Save is not rethrown; the caller only sees a null path.
                    try
                    {
                        icon.Save(stream);
                    }
                    catch
                    {
                        stFile = null;
                    }
                }
            }
            return stFile;
        }

        /// <summary>
        /// Register and copy icon file to XML
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        public static IBuilderFileRef BuildDeviceIcon(IBuilder builder, string stFile, bool bModule, bool bSafety)
        {
            IBuilderFileRef file = null;
            // A null path from CreateDeviceIconFile, or a path whose file no longer exists, leads
            // to a null result instead of a file reference.
            if (stFile != null && AuthFile.Exists(stFile))
            {
                string stDeviceFileId = CANOpenConstants.FILEID_DEVICEICON;

                // The icon is always registered under the fixed device-icon id; bModule and
                // bSafety do not change it.
                file = builder.AddFileRef("", "local", stDeviceFileId, stFile);
            }
            // Null means that no icon was registered with the builder.
            return file;
        }

        /// <summary>
        /// Reads the "items" count from the [tools] section and then loads the sections tool1 to
        /// toolN in that order.
        /// </summary>
        public static List<IniSection> GetToolSection(IniFile iniFile)
        {
            IniSection section = null;
            List<IniSection> lToolSection = new List<IniSection>();
            int iToolSectionCount = 0;

            section = iniFile.ReadSection("tools");
            if (section != null)
            {
                IniSectionEntry entry = section.GetSectionEntry("items");
                if (entry != null)
                {
                    // If the value does not parse, TryParse sets the count to 0, so no numbered
                    // sections are read. A negative count also skips the loop. For example,
                    // items=3 reads tool1, tool2 and tool3.
                    int.TryParse(entry.GetValue(), out iToolSectionCount);
                }
            }
            for (int i = 0; i < iToolSectionCount; i++)
            {
                section = iniFile.ReadSection("tool" + (i + 1).ToString());
                // Numbered sections that are missing are skipped, so the list can hold fewer
                // entries than the count.
                if (section != null)
                {
                    lToolSection.Add(section);
                }
            }
            return lToolSection;
        }

        /// <summary>
        /// Returns true for the first section, in list order, that has a parsable sdotimeoutus
        /// entry, and that value is the one reported.
        /// </summary>
        public static bool GetSDOTimeout(List<IniSection> lToolSection, out uint uiSDOTimeout)
        {
            uiSDOTimeout = 0;
            string stSDOTimeoutKeyName = "sdotimeoutus";
            foreach (IniSection iniSection in lToolSection)
            {
                IniSectionEntry entry = iniSection.GetSectionEntry(stSDOTimeoutKeyName);
                // A failed TryParse resets the out value to 0, so a bad entry in an earlier
                // section leaves no stale value behind, and a false result always comes with 0.
                if (entry != null && uint.TryParse(entry.GetValue(), out uiSDOTimeout))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the raw user SDO strings of every tool section, in section order, for either
        /// the before-config or the after-config phase.
        /// </summary>
        public static List<string> GetUserSDO(bool bSendBeforeConfig, List<IniSection> lToolSection)
        {
            List<string> lstrUserSDO = new List<string>();

            if (lToolSection != null && lToolSection.Count > 0)
            {
                foreach (IniSection iniSection in lToolSection)
                {
                    // if there is any existing enties
                    string stSectionKeyName = bSendBeforeConfig ? "sendbefore" : "sendafter";
                    int iNoOfEntries = 0;
                    IniSectionEntry entry = iniSection.GetSectionEntry(stSectionKeyName);
                    if (entry != null) int.TryParse(entry.GetValue(), out iNoOfEntries);

                    if (iNoOfEntries > 0)
                    {
                        for (int j = 1; j <= iNoOfEntries; j++)
                        {
                            // For example, with bSendBeforeConfig true and sendbefore=2, the keys
                            // sendbeforeconfig1 and sendbeforeconfig2 are read. Missing keys are
                            // skipped, and the values are added without being parsed.
                            string stUserSDOKeyName = stSectionKeyName + "config" + j.ToString();
                            entry = iniSection.GetSectionEntry(stUserSDOKeyName);
                            if (entry != null)
                            {
                                string stUserSDO = entry.GetValue();
                                lstrUserSDO.Add(stUserSDO);
                            }
                        }
                    }
                }
            }
            return lstrUserSDO;
        }

        /// <summary>
        ///  Export all object values in the DCF listthat contains a value deviating from the default value to the device description
        /// </summary>
        /// <param name="edsFile"></param>
        /// <returns></returns>
        public static List<string> GetDCFSDOList(CanEdsFile edsFile)
        {
            List<string> list = new List<string>();
            uint index, position;

            // GetObjectIndexInRange counts objects from 1, which is why j runs from 1 to
            // nrOfObjects inclusive.
            uint nrOfObjects = edsFile.GetNumOfObjectsInRange(0, 65535);
            // Export all object values in the DCF list that deviate from the default value
            for (uint j = 1; j <= nrOfObjects; j++)
            {
                index = edsFile.GetObjectIndexInRange(0, 65535, (int)j);
                // Objects below 0x2000, the CANopen communication profile area, are not exported.
                if (index >= 0x2000)
                {
                    // An object with sub-entries is checked per subindex from 0 to nrOfSubs-1; an
                    // object without them is checked as a whole, with subindex -1.
                    var nrOfSubs = edsFile.GetSubNumber((int)index, true);

                    if (nrOfSubs > 0)
                    {
                        for (position = 0; position < nrOfSubs; position++)
                        {
                            AccessType accessType = edsFile.GetAccessType((int)index, (int)position);

                            if ((accessType != AccessType.Constant) && (accessType != AccessType.Undefined))
                            {
                                // The key is in lowercase hex without padding: index 0x2001,
                                // subindex 0x0A gives "2001suba".
                                if (DCFParameterValueAvailable(edsFile, (int)index, (int)position))
                                    list.Add(index.ToString("x") + "sub" + position.ToString("x"));
                            }
                        }
                    }
                    else
                    {
                        AccessType accessType = edsFile.GetAccessType((int)index, -1);

                        if ((accessType != AccessType.Constant) && (accessType != AccessType.Undefined))
                        {
                            // A simple object gives only its hex index, for example "2100".
                            if (DCFParameterValueAvailable(edsFile, (int)index, -1))
                                list.Add(index.ToString("x"));
                        }
                    }
                }
            }

            // handling fixed objects on module indices
            if (edsFile.bHasModules && edsFile.DCFHasModuleList())
            {
                ushort previousSlot = 0;
                List<ushort> moduleList = edsFile.DCFGetModuleList();
                // Sorting puts repeated slots next to each other, so comparing each slot with
                // previousSlot is enough to skip the repeats.
                moduleList.Sort();

                foreach (ushort slot in moduleList)
                {
                    // skip multiple entries of same module in module lists (e.g. for SharedInputs and SharedOutputs)
                    if (previousSlot != slot)
                    {
                        int nrFixedObjects = edsFile.GetNrOfFixedObjects(slot);

                        // FixedObjects numbering is 1 - based
                        for (int k = 1; k <= nrFixedObjects; k++)
                        {
                            // Export all object values in the DCF list that deviate from the default value
                            int iFixedIndex = edsFile.GetFixedObjectModule(slot, k);
                            // A value of 0 or below is treated as having no fixed object at that
                            // position, and it is ignored.
                            if (iFixedIndex > 0)
                            {
                                index = (uint)iFixedIndex;
                                // Fixed objects are not limited to 0x2000 and above, but otherwise
                                // they use the same sub-entry handling and key format as the main
                                // loop.
                                var nrOfSubs = edsFile.GetSubNumber((int)index, true);

                                if (nrOfSubs > 0)
                                {
                                    for (position = 0; position < nrOfSubs; position++)
                                    {
                                        AccessType accessType = edsFile.GetAccessType((int)index, (int)position);

                                        if ((accessType != AccessType.Constant) && (accessType != AccessType.Undefined))
                                        {
                                            if (DCFParameterValueAvailable(edsFile, (int)index, (int)position))
                                                list.Add(index.ToString("x") + "sub" + position.ToString("x"));
                                        }
                                    }
                                }
                                else
                                {
                                    AccessType accessType = edsFile.GetAccessType((int)index, -1);
                                    if ((accessType != AccessType.Constant) && (accessType != AccessType.Undefined))
                                    {
                                        if (DCFParameterValueAvailable(edsFile, (int)index, -1))
                                            list.Add(index.ToString("x"));
                                    }
                                }
                            }
                        }
                    }

                    // Updated for every slot, including repeats that were skipped, so a run of
                    // equal slots is processed only once.
                    previousSlot = slot;
                }
            }
            return list;
        }


        /// <summary>
        ///  Compare the default value with value in the DCF.
        ///  If value is not default value, then export values in DCF to device description
        ///  Otherwise, do not export values in DCF to device description
        /// </summary>
        /// <param name="edsFile"></param>
        /// <param name="iIndex"></param>
        /// <param name="iSubIdx"></param>
        /// <returns></returns>
        public static bool DCFParameterValueAvailable(CanEdsFile edsFile, int iIndex, int iSubIdx)
        {
            // The result is true only when the DCF has a non-empty value and either there is no
            // default value or the typed comparison below finds a difference.
            bool bResult = false;

            string stValue = edsFile.GetParameterValue(iIndex, iSubIdx, -1, false);
            // A missing or empty DCF value means there is nothing to export, and the result stays
            // false.
            if (!string.IsNullOrEmpty(stValue))
            {
                bResult = true;
                string stDefaultValue = edsFile.GetDefaultValue(iIndex, iSubIdx);
                // A value that has no default counts as deviating, so it keeps the true result.
                if (!string.IsNullOrEmpty(stDefaultValue))
                {
                    int iDataTypeIndex = edsFile.GetDataTypeIndex(iIndex, iSubIdx);
                    switch (iDataTypeIndex)
                    {
                        // Signed types are compared through the typed integer getters, not as
                        // text.
                        case (int)eEdsDataTypeIndex.INTEGER8:
                        case (int)eEdsDataTypeIndex.INTEGER16:
                        case (int)eEdsDataTypeIndex.INTEGER32:
                        case (int)eEdsDataTypeIndex.INTEGER24:
                            {
                                int iValue = edsFile.GetParameterIntValue(iIndex, iSubIdx, -1, false);
                                int iDefaultValue = edsFile.GetDefaultIntValue(iIndex, iSubIdx, -1, false);
                                if (iValue == iDefaultValue)
                                {
                                    bResult = false;
                                }
                            }
                            break;
                        case (int)eEdsDataTypeIndex.BOOLEAN:
                        // BOOLEAN is grouped with the unsigned types and compared as an unsigned
                        // number.
                        case (int)eEdsDataTypeIndex.UNSIGNED8:
                        case (int)eEdsDataTypeIndex.UNSIGNED16:
                        case (int)eEdsDataTypeIndex.UNSIGNED32:
                        case (int)eEdsDataTypeIndex.UNSIGNED24:
                            {
                                UInt32 iValue = edsFile.GetParameterUIntValue(iIndex, iSubIdx, -1, false);
                                UInt32 iDefaultValue = edsFile.GetDefaultUIntValue(iIndex, iSubIdx, -1, false);
                                if (iValue == iDefaultValue)
                                {
                                    bResult = false;
                                }
                            }
                            break;
                        case (int)eEdsDataTypeIndex.REAL32:
                            {
                                // REAL32 is compared as text after trimming and changing commas to
                                // dots. So "1,5" and " 1.5" are equal, while "1.50" and "1.5"
                                // still differ and are exported.
                                stDefaultValue = stDefaultValue.Trim();
                                stDefaultValue = stDefaultValue.Replace(',', '.');
                                stValue = stValue.Trim();
                                stValue = stValue.Replace(',', '.');

                                if (stDefaultValue.Equals(stValue))
                                {
                                    bResult = false;
                                }
                            }
                            break;
                        // When a default is present, the string, time, domain and
                        // own-representation types, and any type not listed above, are never
                        // exported.
                        case 0x9:       // VISIBLE_STRING
                        case 0xA:       // OCTET_STRING
                        case 0xB:       // UNICODE_STRING
                        case (int)eEdsDataTypeIndex.TIME_OF_DAY:
                        case (int)eEdsDataTypeIndex.TIME_DIFFERENCE:
                        case 0xE:       // DOMAIN_CAN
                        case 0xF:       // OWN_REPRESENTATION
                        default:
                            bResult = false;
                            break;
                    }
                }
            }
            return bResult;
        }

    }
}

/*
 * Produces printable data for the expansion modules on the CPU line. That data is the total
 * lateral width text, the layout image path, one row per non-empty module entry, and one analog
 * settings block per analog module. Slot numbers count every module except booster modules, and
 * each analog module's slot number is also the key used to fetch its raw settings bytes.
 * PrintAnalogIOModuleSetting decodes those bytes at fixed offsets into one PrintChannel per input
 * and output channel. It then pairs each channel with a data and a status device address taken
 * from the occupied-address table. All labels are localized when each object is constructed.
 */
using CommonInterfaces;
using ConfigurationManagement;
using ExpansionModuleEditor;
using GeneralPurpose.DeviceFunctions;
using ResourceManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using XMLModulesProvider;

namespace SX8RPrinter.Data
{
    /// <summary>
    /// The three-argument constructor fills everything; the parameterless one leaves labels only,
    /// with empty lists.
    /// </summary>
    [DebuggerDisplay("I/O Module Configuration=")]
    public class PrintModuleConfiguration
    {

        public string Title { get; set; } = XMLResourceManager.Default.GetMLString("MODULE_CONFIGURATION_0");

        public string TotalWdithLabel { get; set; } = XMLResourceManager.Default.GetMLString("EXPORT_LATERAL_DIMENSION_0");

        /// <summary>
        /// Holds the width formatted into the localized template with one decimal and an
        /// invariant-culture dot.
        /// </summary>
        public string TotalWdith { get; set; } = string.Empty;

        public List<PrintModule> Modules { get; set; } = new List<PrintModule>();

        /// <summary>
        /// Stored exactly as passed in.
        /// </summary>
        public string ImageFile { get; set; } = string.Empty;

        public string AnalogIOModuleSettingsLabel { get; set; } = XMLResourceManager.Default.GetMLString("ANALOG_MODULE_CONFIGURATION");

        public List<PrintAnalogIOModuleSetting> AnalogIOModuleSettings { get; set; } = new List<PrintAnalogIOModuleSetting>();

        public PrintModuleConfiguration()
        {

        }

        public PrintModuleConfiguration(IFC6AExpansionModulesInfo moduleInfo, IFASforExpansionModule fas, string imageFile)
        {
            double totalWidth;
            double totalHeight;
            // Computes the width and height of the CPU-line layout; only the width is used here.
            ExpansionModuleEditorForm.CalculateTotalAndAllowLateralDimension(InternalSettings.Instance.CurrentCPUName, moduleInfo.FC6AExpansionModuleList, EMConstants.ConfPanelLineCPU, (FC6AExpansionModulesInfo)moduleInfo, out totalWidth, out totalHeight);
            // F1 rounds to one decimal, so a width of 90.26 is passed to the template as "90.3".
            this.TotalWdith = string.Format(XMLResourceManager.Default.GetMLString("EXPORT_LATERAL_DIMENSION_1"), totalWidth.ToString("F1", CultureInfo.InvariantCulture));

            this.ImageFile = imageFile;

            // Only the CPU-line module list is printed.
            var expansionModules = moduleInfo.FC6AExpansionModuleList[EMConstants.ConfPanelLineCPU];
            // The first counted module gets slot 0, and the counter rises after each module that
            // is not a booster.
            var slotNo = 0;
            string strFC6AModuleType = null;
            string cartridgeName = null;
            string cartridgeModel = null;
            for (int sysmoduleindex = 0; sysmoduleindex < expansionModules.Count; sysmoduleindex++)
            {
                // Entries with an empty type are skipped entirely, with no row and no slot
                // increment.
                if (!string.IsNullOrEmpty(expansionModules[sysmoduleindex].FC6AExpansionModuleType))
                {
                    string strModuleNameType;

                    // The cartridge name, model and type are filled by reference.
                    ExpansionModuleEditorForm.GetModuleCartridgeName(expansionModules[sysmoduleindex],
                        (FC6AExpansionModulesInfo)moduleInfo,
                        EMConstants.ConfPanelLineCPU,
                        sysmoduleindex,
                        ref cartridgeName, ref cartridgeModel, ref strFC6AModuleType);

                    // The CPU entry is named from the module type read through fas, not from the
                    // list entry.
                    if (FC6AExpansionModulesInfo.IsCPUModule(expansionModules[sysmoduleindex].FC6AExpansionModuleType))
                    {
                        strModuleNameType = ((FC6AExpansionModulesInfo)moduleInfo).GetCPUModuleStringFromType(fas.ReadCPUModuleType());
                    }
                    else
                    {
                        // Other modules print their type, followed by the cartridge type in
                        // parentheses when there is one, so type "A" with cartridge type "B"
                        // prints as "A(B)".
                        strModuleNameType = expansionModules[sysmoduleindex].FC6AExpansionModuleType
                            + (string.IsNullOrEmpty(strFC6AModuleType) ? string.Empty : $"({strFC6AModuleType})");
                    }

                    // Booster modules print an empty slot cell because they hold no slot number.
                    Modules.Add(new PrintModule()
                    {
                        SlotNo = (FC6AExpansionModulesInfo.IsExpansionBoosterModule(expansionModules[sysmoduleindex].FC6AExpansionModuleType)) ? string.Empty : string.Format(XMLResourceManager.Default.GetMLString("PRINT_CONNECTION_SLOT_0"), slotNo),
                        Model = strModuleNameType
                    });

                    // Only analog modules add a settings block, and they use the same slot number
                    // as their printed row.
                    if (FC6AExpansionModulesInfo.GetExpansionModuleTypeForAnalogModule(expansionModules[sysmoduleindex].FC6AExpansionModuleType) != EnumAnalogModuleType.NotAnalog)
                    {
                        // The raw settings come from fas under the same slot number that was just
                        // printed, so the lookup depends on the slot counter staying in step.
                        this.AnalogIOModuleSettings.Add(new PrintAnalogIOModuleSetting(slotNo,
                                                                                       expansionModules[sysmoduleindex].FC6AExpansionModuleType,
                                                                                       fas.GetExpansionModuleDataFromFAS(slotNo)));
                    }


                    // Booster modules do not consume a slot, so the next module reuses this
                    // number.
                    if (!FC6AExpansionModulesInfo.IsExpansionBoosterModule(expansionModules[sysmoduleindex].FC6AExpansionModuleType))
                    {
                        slotNo++;
                    }
                }
            }

        }

    }


    [DebuggerDisplay("slotNo ={SlotNo}, Model={Model}")]
    public class PrintModule
    {
        public string SlotNo { get; set; } = string.Empty;

        public string Model { get; set; } = string.Empty;

        public PrintModule()
        {

        }
    }


    [DebuggerDisplay("Analog I/O Module =")]
    public class PrintAnalogIOModuleSetting
    {
        /// <summary>
        /// Offset where each channel's two-byte settings pair begins. Byte 0 sets the sampling
        /// selection, and byte 1 packs the signal type and data format.
        /// </summary>
        public const int CHSettingsIndex = 6;

        /// <summary>
        /// Offset where each channel's six-byte option block begins: min (bytes 0 and 1), max
        /// (bytes 2 and 3) and filter (bytes 4 and 5).
        /// </summary>
        public const int CHOptionIndex = 22;

        /// <summary>
        /// Offset where each channel's six-byte thermistor block begins: R0 (bytes 0 and 1), B
        /// (bytes 2 and 3) and T0 (bytes 4 and 5).
        /// </summary>
        public const int ThermistorIndex = 70;

        #region Heading and column labels
        public string Module { get; set; } = string.Empty;

        public string ChannelLabel { get; set; } = XMLResourceManager.Default.GetMLString("CHANNEL_0");
        public string FilterLabel { get; set; } = XMLResourceManager.Default.GetMLString("FILTER_0");
        public string SamplingTimeLabel { get; set; } = XMLResourceManager.Default.GetMLString("ANALOG_PARAM_CONFIG_SAMPLING_TIME_0");
        public string SignalTypeLabel { get; set; } = XMLResourceManager.Default.GetMLString("SIGNAL_TYPE_0");
        public string DataFormatLabel { get; set; } = XMLResourceManager.Default.GetMLString("DATA_FORMAT_ANALOG_IO_0");
        /// <summary>
        /// These labels are plain fixed text, and the constructor clears them unless the module
        /// name is "FC6A-J8CU1".
        /// </summary>
        public string R0Label { get; set; } =  "R0";
        public string T0Label { get; set; } = "T0";
        public string BLabel { get; set; } = "B";
        public string MinLabel { get; set; } = XMLResourceManager.Default.GetMLString("MIN_0");
        public string MaxLabel { get; set; } = XMLResourceManager.Default.GetMLString("MAX_0");
        public string DataLabel { get; set; } = XMLResourceManager.Default.GetMLString("DATA_0");
        public string StatusLabel { get; set; } = XMLResourceManager.Default.GetMLString("FORCE_GRID_STATUS"); 
        #endregion

        public List<PrintChannel> Channels { get; set; } = new List<PrintChannel>();

        /// <summary>
        /// These localized strings are compared with each channel's data format text to decide how
        /// max is decoded and whether min and max are scaled.
        /// </summary>
        public readonly string BinaryData = XMLResourceManager.Default.GetMLString("IDS_ANST_12BIT");
        public readonly string Fahrenheit = XMLResourceManager.Default.GetMLString("ANALOG_PARAM_CONFIG_F_UNIT_0");
        public readonly string Celsius = XMLResourceManager.Default.GetMLString("ANALOG_PARAM_CONFIG_C_UNIT_0");
        public readonly string BinaryData12BitType = XMLResourceManager.Default.GetMLString("IDS_ANST_12BIT_1");
        public readonly string BinaryData16BitType = XMLResourceManager.Default.GetMLString("IDS_ANST_16BIT");

        public PrintAnalogIOModuleSetting()
        {

        }

        /// <summary>
        /// Channels are indexed with inputs first and outputs after them, so the per-channel byte
        /// offsets run across both kinds in that order.
        /// </summary>
        public PrintAnalogIOModuleSetting(int slot, string moduleType, byte[] settings)
        {
            // This name drives the data format and sampling lookups and the "FC6A-J8CU1" special
            // cases below.
            var strModuleName = FC6AExpansionModulesInfo.GetAnalogModuleNameOfRemovableScrewType(moduleType);

            // The heading shows the slot number and the raw module type.
            this.Module = string.Format(XMLResourceManager.Default.GetMLString("ANALOG_MODULE_SLOT_0"), slot, moduleType);

            var strChannels = new List<string>();

            // A module with two inputs and two outputs gives AI0, AI1, AQ0, AQ1, and these names
            // later decide which columns an output row skips.
            for (int channels = 0; channels < FC6AAnalogIOModule.GetNoOfInputChannelsForCurrentModule(moduleType); channels++)
            {
                strChannels.Add(string.Format("AI{0}", channels));
            }

            for (int channels = 0; channels < FC6AAnalogIOModule.GetNoOfOutputChannelsForCurrentModule(moduleType); channels++)
            {
                strChannels.Add(string.Format("AQ{0}", channels));
            }

            // get the device address for the analog channel data address and status
            var tbl = new Dictionary<string, string>();
            byte[] sDeviceSetting;

            // The CPU's expansion-interface support decides where the start device address is
            // stored. With support it is four bytes at 120 to 123; without it, two bytes at 118
            // and 119 are padded with zeros to an int.
            var cpuInfo = XMLModuleListProvider.Instance.GetModuleCPUInfo(InternalSettings.Instance.CurrentCPUName);
            if (cpuInfo?.SupportsModule?.ExpansionInterface == true)
            {
                sDeviceSetting = new byte[]{
                    settings[120],
                    settings[121],
                    settings[122],
                    settings[123]};
            }
            else
            {
                sDeviceSetting = new byte[]{
                    settings[118],
                    settings[119],
                    0,
                    0};
            }

            // Two device addresses are reserved per channel. In the table keys, the even entries
            // are data and the odd entries are status, which the Data and Status lines below rely on.
            FC6AAnalogModuleConfigurationDialog.GetOccupiedDeviceAddress(strChannels.Count * 2, strChannels.Count, ref tbl, false, DeviceFunctions.ConvertStringIntoAllocationNumberFormat("D" + BitConverter.ToInt32(sDeviceSetting, 0)));

            // The keys are copied into an array so that a channel index can reach its data and
            // status entries directly.
            string[] keys_tbl = tbl.Keys.ToArray();

            for (int channels = 0; channels < strChannels.Count; channels++)
            {
                var newChannel = new PrintChannel();

                // A sampling byte of 0x40 or 0 selects 0 and any other value selects 1. In byte 1,
                // the low five bits give the signal type and bits 5 and 6 give the format, so 0x45
                // yields signal 5 and format 2.
                int samplingSelection = (settings[CHSettingsIndex + channels * 2] != 0x40) ? 1 : 0;
                if (settings[CHSettingsIndex + channels * 2] == 0)
                {
                    samplingSelection = 0;
                }

                //Input signal type
                string strSignalType = FC6AAnalogModuleConfigurationDialog.SetSignalTypeFromFASData(settings[CHSettingsIndex + channels * 2 + 1] & 0x1F);

                //data format
                //Data format, dependent from the setting of input signal type
                string strDataFormat = FC6AAnalogModuleConfigurationDialog.SetDataTypeFromFASData(strModuleName, (settings[CHSettingsIndex + channels * 2 + 1] & 0x60) >> 5, strSignalType);

                sDeviceSetting = new byte[2];
                sDeviceSetting[0] = settings[CHOptionIndex + channels * 6];
                sDeviceSetting[1] = settings[CHOptionIndex + channels * 6 + 1];
                // Min is read as a signed 16-bit value, so on a little-endian machine the bytes
                // 0x38 0xFF give -200.
                int fasData_Min = BitConverter.ToInt16(sDeviceSetting, 0);

                sDeviceSetting = new byte[4];

                int fasData_Max;

                string thermal_F = XMLResourceManager.Default.GetMLString("SIGNAL_TYPE_ITEM_8");    //PTC thermistor
                string ntc_F = XMLResourceManager.Default.GetMLString("SIGNAL_TYPE_ITEM_12");    //NTC thermistor
                // For Fahrenheit thermistors and the binary formats, max is zero-extended and read
                // as unsigned, so 0xFF 0xFF gives 65535. For every other format it is read as
                // signed, so the same bytes give -1.
                if ((strDataFormat == Fahrenheit && (strSignalType == thermal_F || strSignalType == ntc_F))
                        || (strDataFormat == BinaryData || strDataFormat == BinaryData12BitType || strDataFormat == BinaryData16BitType))
                {
                    sDeviceSetting[0] = settings[CHOptionIndex + channels * 6 + 2];
                    sDeviceSetting[1] = settings[CHOptionIndex + channels * 6 + 3];
                    sDeviceSetting[2] = 0;
                    sDeviceSetting[3] = 0;
                    fasData_Max = BitConverter.ToInt32(sDeviceSetting, 0);
                }
                else
                {
                    sDeviceSetting[0] = settings[CHOptionIndex + channels * 6 + 2];
                    sDeviceSetting[1] = settings[CHOptionIndex + channels * 6 + 3];
                    fasData_Max = BitConverter.ToInt16(sDeviceSetting, 0);
                }

                //PTC thermistor with default 100-10000
                if (strSignalType == XMLResourceManager.Default.GetMLString("ANALOG_PARAM_CONFIG_SIGNAL_TYPE_PTC_THERMISTOR_1") && (fasData_Min == 1) && (fasData_Max == 4))
                {
                    // A stored pair of 1 and 4 is printed as a range instead: 100 to 10000 for a
                    // PTC thermistor, or 0 to 65535 for an FC6A-J8CU1 module.
                    fasData_Min = 100;
                    fasData_Max = 10000;
                }
                else if (strModuleName == "FC6A-J8CU1" && (fasData_Min == 1) && (fasData_Max == 4))
                {
                    fasData_Min = 0;
                    fasData_Max = 65535;
                }

                //filter value
                sDeviceSetting[0] = settings[CHOptionIndex + channels * 6 + 4];
                sDeviceSetting[1] = settings[CHOptionIndex + channels * 6 + 5];
                sDeviceSetting[2] = 0;
                sDeviceSetting[3] = 0;
                // The raw unsigned 16-bit filter value is multiplied by 50, so a raw value of 3
                // prints as 150.
                int fasData_FilterValue = BitConverter.ToInt32(sDeviceSetting, 0) * 50;

                //FC6A-J8CU1
                sDeviceSetting[0] = settings[ThermistorIndex + channels * 6];
                sDeviceSetting[1] = settings[ThermistorIndex + channels * 6 + 1];
                sDeviceSetting[2] = 0;
                sDeviceSetting[3] = 0;
                // R0 is read as unsigned, while B and T0 below are read as signed 16-bit values.
                int fasData_R0 = BitConverter.ToInt32(sDeviceSetting, 0);

                sDeviceSetting[0] = settings[ThermistorIndex + channels * 6 + 2];
                sDeviceSetting[1] = settings[ThermistorIndex + channels * 6 + 3];
                sDeviceSetting[2] = 0;
                sDeviceSetting[3] = 0;
                int fasData_B = BitConverter.ToInt16(sDeviceSetting, 0);

                sDeviceSetting[0] = settings[ThermistorIndex + channels * 6 + 4];
                sDeviceSetting[1] = settings[ThermistorIndex + channels * 6 + 5];
                sDeviceSetting[2] = 0;
                sDeviceSetting[3] = 0;
                int fasData_T0 = BitConverter.ToInt16(sDeviceSetting, 0);

                // Clearing these labels hides the R0, T0 and B headings for every module except
                // FC6A-J8CU1; it runs on each pass, and the result does not change.
                if (strModuleName != "FC6A-J8CU1")
                {
                    T0Label = BLabel = R0Label = string.Empty;
                }

                newChannel.Channel = strChannels[channels];

                // A "Not In Use" channel shows only its signal type, but it still receives data
                // and status addresses below.
                if (strSignalType == XMLResourceManager.Default.GetMLString("SIGNAL_TYPE_ITEM_17")) //Not In Use
                {
                    newChannel.SignalType = strSignalType;
                }
                else
                {
                    // Output channels, whose names start with "AQ", get no filter or sampling
                    // time.
                    if (!newChannel.Channel.StartsWith("AQ"))
                    {
                        newChannel.Filter = fasData_FilterValue.ToString();
                    }


                    if (!newChannel.Channel.StartsWith("AQ"))
                        newChannel.SamplingTime = FC6AAnalogModuleConfigurationDialog.GetInputSamplingSelectionValue(strModuleName, samplingSelection, FC6AAnalogModuleConfigurationDialog.GetSamplingTimeItems(strModuleName, strSignalType), strSignalType);

                    newChannel.SignalType = strSignalType;

                    newChannel.DataFormat = strDataFormat;

                    // R0, T0 and B are printed only for NTC thermistor channels.
                    if (strSignalType == XMLResourceManager.Default.GetMLString("ANALOG_PARAM_CONFIG_SIGNAL_TYPE_NTC_THERMISTOR_0"))//NTC thermistor
                    {
                        newChannel.R0 = fasData_R0.ToString();
                        newChannel.T0 = fasData_T0.ToString();
                        newChannel.B = fasData_B.ToString();
                    }

                    // Celsius and Fahrenheit values are stored in tenths of a degree, so a raw 255
                    // prints as "25.5"; every other format prints the raw integer.
                    newChannel.Min = (strDataFormat == Fahrenheit || strDataFormat == Celsius) ? Convert.ToDecimal(fasData_Min * 0.1).ToString("0.0") : fasData_Min.ToString();
                    newChannel.Max = (strDataFormat == Fahrenheit || strDataFormat == Celsius) ? Convert.ToDecimal(fasData_Max * 0.1).ToString("0.0") : fasData_Max.ToString();
                }
                // Channel n takes its data address from key 2n and its status address from key
                // 2n+1, so the table must hold two entries per channel.
                newChannel.Data = keys_tbl[channels * 2];
                newChannel.Status = keys_tbl[channels * 2 + 1];

                this.Channels.Add(newChannel);
            }
        }

    }

    /// <summary>
    /// One printed channel row; every field defaults to empty, so any column a branch does not fill
    /// prints blank.
    /// </summary>
    [DebuggerDisplay("{Channel}")]
    public class PrintChannel
    {
        public string Channel { get; set; } = string.Empty;

        public string Filter { get; set; } = string.Empty;

        public string SamplingTime { get; set; } = string.Empty;

        public string SignalType { get; set; } = string.Empty;

        public string DataFormat { get; set; } = string.Empty;

        public string R0 { get; set; } = string.Empty;

        public string T0 { get; set; } = string.Empty;

        public string B { get; set; } = string.Empty;

        public string Min { get; set; } = string.Empty;

        public string Max { get; set; } = string.Empty;

        public string Data { get; set; } = string.Empty;

        public string Status { get; set; } = string.Empty;

        public PrintChannel()
        {

        }
    }
}

using System.Collections.Generic;
using System.Linq;
using ResourceManagement;

namespace ExpansionModuleEditor
{
    /// <summary>
    /// The rules of the analog module settings that the report reads from a module's settings
    /// bytes.
    /// </summary>
    public static class FC6AAnalogModuleConfigurationDialog
    {
        /// <summary>Signal type codes that measure a temperature: thermocouple, PTC and NTC thermistor.</summary>
        private static readonly int[] TemperatureSignalCodes = { 4, 8, 12 };

        private static bool IsTemperatureSignal(string signalType) => TemperatureSignalCodes.Any(code => SetSignalTypeFromFASData(code) == signalType);

        /// <summary>The text of a signal type code (the low 5 bits of a channel's type byte).</summary>
        public static string SetSignalTypeFromFASData(int signalTypeCode)
        {
            return XMLResourceManager.Default.GetMLString($"SIGNAL_TYPE_ITEM_{signalTypeCode}");
        }

        /// <summary>
        /// The text of a data type code: Celsius (0) or Fahrenheit (1) for a temperature signal,
        /// otherwise one of the binary formats.
        /// </summary>
        public static string SetDataTypeFromFASData(string moduleName, int dataTypeCode, string signalType)
        {
            if (IsTemperatureSignal(signalType) && dataTypeCode < 2)
            {
                return XMLResourceManager.Default.GetMLString(dataTypeCode == 0 ? "ANALOG_PARAM_CONFIG_C_UNIT_0" : "ANALOG_PARAM_CONFIG_F_UNIT_0");
            }
            switch (dataTypeCode)
            {
                case 0:
                    return XMLResourceManager.Default.GetMLString("IDS_ANST_12BIT");
                case 1:
                    return XMLResourceManager.Default.GetMLString("IDS_ANST_12BIT_1");
                default:
                    return XMLResourceManager.Default.GetMLString("IDS_ANST_16BIT");
            }
        }

        /// <summary>The sampling times a channel with that signal can choose from.</summary>
        public static List<string> GetSamplingTimeItems(string moduleName, string signalType)
        {
            return IsTemperatureSignal(signalType) ? new List<string> { "100ms", "1000ms" } : new List<string> { "1ms", "10ms" };
        }

        /// <summary>The text of the chosen sampling time, empty where the selection has no item.</summary>
        public static string GetInputSamplingSelectionValue(string moduleName, int selection, List<string> items, string signalType)
        {
            return selection >= 0 && selection < items.Count ? items[selection] : string.Empty;
        }

        /// <summary>
        /// Adds <paramref name="count"/> consecutive device addresses from <paramref name="start"/>
        /// (in allocation-number form) to <paramref name="table"/> as keys: for each channel its data
        /// address, then its status address.
        /// </summary>
        public static void GetOccupiedDeviceAddress(int count, int channels, ref Dictionary<string, string> table, bool bitDevice, string start)
        {
            int letters = start.TakeWhile(char.IsLetter).Count();
            string digits = start.Substring(letters);
            int number = int.Parse(digits);
            for (int i = 0; i < count; i++)
            {
                table[start.Substring(0, letters) + (number + i).ToString(new string('0', digits.Length))] = string.Empty;
            }
        }
    }
}

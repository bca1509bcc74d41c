/*
 * Builds a sample report by playing the owning program's part. It sets the current CPU name, puts
 * a CPU and three expansion modules on the CPU panel line, and passes SampleUnit as the settings
 * source. The WordPrinter then gets the basic settings, the module configuration with a drawn
 * layout picture, and three shared-memory tables built by Table. Export runs last, after every
 * section has been set.
 */
using System;
using System.Drawing;
using System.Linq;
using CommonInterfaces;
using ConfigurationManagement;
using ExpansionModuleEditor;
using SX8RPrinter;
using XMLModulesProvider;

namespace ReportExample
{
    /// <summary>
    /// Plays the owning program's part: hands the report printer its settings objects, sets every
    /// section and exports the report.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            InternalSettings.Instance.CurrentCPUName = "SX8R-E";
            var info = new FC6AExpansionModulesInfo();
            // FC6AExpansionModulesInfo starts with one empty list at index 0, which is
            // ConfPanelLineCPU, so adding to line fills info itself.
            var line = info.FC6AExpansionModuleList[EMConstants.ConfPanelLineCPU];
            // The CPU comes first, and this order is the left-to-right order of the layout
            // drawing.
            foreach (var model in new[] { "SX8R-E", "FC6A-N08B1", "FC6A-EXM24", "FC6A-J8CU1" })
            {
                line.Add(new FC6AExpansionModule { FC6AExpansionModuleType = model });
            }

            var unit = new SampleUnit();
            var printer = new WordPrinter();
            printer.SetBasicSettingsData(unit);
            // Every model must be in ModuleList.xml, since a null from GetModuleInfo would fail in
            // DrawLayout when it reads Width. The bitmap is disposed as soon as
            // SetModuleConfigurationData returns.
            using (var image = DrawLayout(line.Select(module => XMLModuleListProvider.Instance.GetModuleInfo(module.FC6AExpansionModuleType))))
            {
                printer.SetModuleConfigurationData(unit, info, image);
            }

            printer.SetModbusTCPServerDataOfSharedMemory(
                Table("Modbus Address", "1", "FC6A-N08B1", ("I0", "10001"), ("I1", "10002")), null,
                Table("Modbus Address", "0", "SX8R-E", ("Q0", "00001"), ("Q1", "00002")), null);
            printer.SetEthernetIPAdapterDataOfSharedMemory(
                Table("Offset", "1", "FC6A-N08B1", ("I0", "0"), ("I1", "0")),
                Table("Offset", "0", "SX8R-E", ("Q0", "0"), ("Q1", "0")));
            printer.SetCCLinkIEFieldBasicSlaveDataOfSharedMemory(1,
                Table("Link Device", "1", "FC6A-N08B1", ("I0", "RX0"), ("I1", "RX1")), null,
                Table("Link Device", "0", "SX8R-E", ("Q0", "RY0"), ("Q1", "RY1")), null);

            printer.Export("Sample");
        }

        /// <summary>The modules side by side, one mm a pixel, as the module editor shows them.</summary>
        private static Bitmap DrawLayout(System.Collections.Generic.IEnumerable<ModuleInfo> modules)
        {
            // Drawing starts at (5, 5), so anything past 200 by 110 pixels is cut off at the
            // bitmap edge.
            var image = new Bitmap(200, 110);
            // Only the Graphics is disposed here; the caller owns the returned bitmap.
            using var graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);
            float x = 5;
            foreach (var module in modules)
            {
                graphics.FillRectangle(Brushes.LightGray, x, 5, (float)module.Width, (float)module.Height);
                graphics.DrawRectangle(Pens.Black, x, 5, (float)module.Width, (float)module.Height);
                // Each module starts where the previous one ends: widths 40 and 20 give rectangles
                // at x 5 and 45, and the next one at 65.
                x += (float)module.Width;
            }
            return image;
        }

        /// <summary>
        /// A shared-memory table, [column, row]: a heading row, then one row per device of one
        /// module, whose slot and module cells are merged over all its rows.
        /// </summary>
        private static (string, int)[,] Table(string addressHeading, string slot, string module, params (string Device, string Address)[] devices)
        {
            // The column index comes first, and one extra row holds the headings: two devices give
            // [6, 3].
            var table = new (string, int)[6, devices.Length + 1];
            string[] heading = { "Slot", "I/O Module", "Device Address", "Description", addressHeading, "Size" };
            for (int column = 0; column < 6; column++)
            {
                table[column, 0] = (heading[column], 1);
            }
            for (int row = 1; row <= devices.Length; row++)
            {
                // The int is a row span. The first device row spans all device rows, so two
                // devices give ("1", 2) in row 1 and ("1", 1) in row 2.
                table[0, row] = (slot, row == 1 ? devices.Length : 1);
                table[1, row] = (module, row == 1 ? devices.Length : 1);
                table[2, row] = (devices[row - 1].Device, 1);
                table[3, row] = (string.Empty, 1);
                table[4, row] = (devices[row - 1].Address, 1);
                table[5, row] = ("1", 1);
            }
            return table;
        }
    }

    /// <summary>The unit's settings with sample values.</summary>
    internal class SampleUnit : IFASForBasicSettings, IFAS_base, IFASforExpansionModule
    {
        /// <summary>
        /// Indexed by connectionNo - 1: connection 1 is MAODBUS, 2 is ETHERNETIP, 3 is MAINTENANCE
        /// and 4 is MAN_UNUSE. Any other number throws IndexOutOfRangeException.
        /// </summary>
        private static readonly EnumProtocolTypeForConnectionSettings[] Protocols =
        {
            EnumProtocolTypeForConnectionSettings.MAODBUS, EnumProtocolTypeForConnectionSettings.ETHERNETIP,
            EnumProtocolTypeForConnectionSettings.MAINTENANCE, EnumProtocolTypeForConnectionSettings.MAN_UNUSE
        };

        public string SX8RName => "Line 1 remote I/O";

        public byte[] GetIPAddressForNetworkSetting(int settingNo) => new byte[] { 192, 168, (byte)settingNo, 5 };

        public byte[] GetSubnetMaskForNetworkSetting(int settingNo) => new byte[] { 255, 255, 255, 0 };

        public byte[] GetDefaultGatewayForNetworkSetting(int settingNo) => new byte[] { 192, 168, (byte)settingNo, 1 };

        public void GetOptionsForConnectionSettings(int connectionNo, ref bool accessRestrict, ref EnumEthernetPortForConnectionSettings port)
        {
            // Only connection 1 restricts access, and only connection 2 uses port 2.
            accessRestrict = connectionNo == 1;
            port = connectionNo == 2 ? EnumEthernetPortForConnectionSettings.PORT_2 : EnumEthernetPortForConnectionSettings.PORT_1;
        }

        public EnumProtocolTypeForConnectionSettings GetProtocolTypeForConnectionSettings(int connectionNo) => Protocols[connectionNo - 1];

        /// <summary>
        /// Connection 2, the EtherNet/IP one, gets 44818, and every other connection gets 502, the
        /// Modbus TCP port.
        /// </summary>
        public int GetLocalPortNumberForConnectionSettings(int connectionNo) => connectionNo == 2 ? 44818 : 502;

        public byte[] GetIPAddressFilterForConnectionSettings(int connectionNo) => new byte[] { 192, 168, 1, 100 };

        public int GetSendWaitTimeForConnectionSettings(int connectionNo) => 0;

        public int TimeoutForSelfDiagnostic => 2000;

        public void GetDuringCommunicationTimeoutForSelfDiagnostic(ref EnumDuringCommunicationTimeoutForSelfDiagnostic digital,
            ref EnumDuringCommunicationTimeoutForSelfDiagnostic analog, ref EnumDuringCommunicationTimeoutForSelfDiagnostic safetyRelay)
        {
            // The chained assignment sets analog first and then digital to the same ON.
            digital = analog = EnumDuringCommunicationTimeoutForSelfDiagnostic.ON;
            safetyRelay = EnumDuringCommunicationTimeoutForSelfDiagnostic.OFF;
        }

        public void GetAnalogModuleStatusOption(out bool includeStatusAnalogInput, out bool includeStatusAnalogOutput)
        {
            includeStatusAnalogInput = true;
            includeStatusAnalogOutput = false;
        }

        public bool FindSafetyRelayModuleOnExpansionModuleSettings() => false;

        public int ReadCPUModuleType() => 1;

        /// <summary>
        /// FC6A-J8CU1 settings: AI0 4 to 20mA DC, AI1 an NTC thermistor in Celsius, the rest not
        /// used; data registers from D1000.
        /// </summary>
        public byte[] GetExpansionModuleDataFromFAS(int slot)
        {
            // The same 124 bytes are returned for every slot, since slot is not read. Bytes left
            // alone stay 0.
            var settings = new byte[124];
            for (int channel = 2; channel < 8; channel++)
            {
                // Each channel's type byte sits at 7 + 2 × channel, so channels 2 to 7 use bytes
                // 11, 13 and so on up to 21.
                settings[7 + channel * 2] = 17;
            }
            settings[7] = 3;
            // 12 is the NTC thermistor code among the temperature signal codes.
            settings[9] = 12;
            // BitConverter writes in the machine's byte order, which is little-endian on x86 and
            // x64. Each short fills two bytes.
            BitConverter.GetBytes((short)1000).CopyTo(settings, 22 + 2);
            BitConverter.GetBytes((short)2).CopyTo(settings, 22 + 4);
            BitConverter.GetBytes((short)-200).CopyTo(settings, 28);
            BitConverter.GetBytes((short)1000).CopyTo(settings, 28 + 2);
            BitConverter.GetBytes((short)10000).CopyTo(settings, 76);
            BitConverter.GetBytes((short)3435).CopyTo(settings, 76 + 2);
            BitConverter.GetBytes((short)25).CopyTo(settings, 76 + 4);
            // A four-byte int at 120 fills bytes 120 to 123, the last bytes of the array.
            BitConverter.GetBytes(1000).CopyTo(settings, 120);
            return settings;
        }
    }
}

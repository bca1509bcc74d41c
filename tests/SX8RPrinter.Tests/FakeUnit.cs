/*
 * Implements the basic-settings, base and expansion-module interfaces. Settable properties come
 * with defaults, and the rest are fixed values derived from the connection or setting number.
 * Tests can therefore predict strings such as 192.168.1.n, port 500 + n and filter 10.0.0.n. The
 * assembly attribute turns off parallel tests, since tests set the shared InternalSettings CPU
 * name and open WinForms dialogs.
 */
using System;
using CommonInterfaces;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SX8RPrinter.Tests
{
    /// <summary>The owning program's settings objects, with values each test sets.</summary>
    public class FakeUnit : IFASForBasicSettings, IFAS_base, IFASforExpansionModule
    {
        /// <summary>
        /// Index is the connection number minus one. By default connection 1 is Modbus and the
        /// other three are unspecified.
        /// </summary>
        public EnumProtocolTypeForConnectionSettings[] Protocols { get; set; } =
        {
            EnumProtocolTypeForConnectionSettings.MAODBUS, EnumProtocolTypeForConnectionSettings.UNSPECIFIED,
            EnumProtocolTypeForConnectionSettings.UNSPECIFIED, EnumProtocolTypeForConnectionSettings.UNSPECIFIED
        };

        public bool AccessRestrict { get; set; }

        public EnumEthernetPortForConnectionSettings Port { get; set; } = EnumEthernetPortForConnectionSettings.PORT_1;

        public int TimeoutForSelfDiagnostic { get; set; } = 500;

        public bool SafetyRelayModule { get; set; } = true;

        public int CPUModuleType { get; set; } = 1;

        /// <summary>
        /// 124 bytes hold SetChannel's layout for eight channels, whose thermistor block ends at
        /// byte 118. They also hold the 4-byte device address at 118 or 120.
        /// </summary>
        public byte[] AnalogSettings { get; set; } = new byte[124];

        public string SX8RName => "Unit 1";

        public byte[] GetIPAddressForNetworkSetting(int settingNo) => new byte[] { 192, 168, 1, (byte)settingNo };

        public byte[] GetSubnetMaskForNetworkSetting(int settingNo) => new byte[] { 255, 255, 255, 0 };

        public byte[] GetDefaultGatewayForNetworkSetting(int settingNo) => new byte[] { 192, 168, 1, 254 };

        /// <summary>
        /// Every connection gets the same restrict flag and port.
        /// </summary>
        public void GetOptionsForConnectionSettings(int connectionNo, ref bool accessRestrict, ref EnumEthernetPortForConnectionSettings port)
        {
            accessRestrict = AccessRestrict;
            port = Port;
        }

        /// <summary>
        /// Valid only for connection numbers from 1 to the array length.
        /// </summary>
        public EnumProtocolTypeForConnectionSettings GetProtocolTypeForConnectionSettings(int connectionNo) => Protocols[connectionNo - 1];

        public int GetLocalPortNumberForConnectionSettings(int connectionNo) => 500 + connectionNo;

        public byte[] GetIPAddressFilterForConnectionSettings(int connectionNo) => new byte[] { 10, 0, 0, (byte)connectionNo };

        public int GetSendWaitTimeForConnectionSettings(int connectionNo) => 20;

        /// <summary>
        /// Fixed at digital ON, analog OFF and safety relay ON, which tests expect as ☑, ☐ and ☑.
        /// </summary>
        public void GetDuringCommunicationTimeoutForSelfDiagnostic(ref EnumDuringCommunicationTimeoutForSelfDiagnostic digital,
            ref EnumDuringCommunicationTimeoutForSelfDiagnostic analog, ref EnumDuringCommunicationTimeoutForSelfDiagnostic safetyRelay)
        {
            digital = EnumDuringCommunicationTimeoutForSelfDiagnostic.ON;
            analog = EnumDuringCommunicationTimeoutForSelfDiagnostic.OFF;
            safetyRelay = EnumDuringCommunicationTimeoutForSelfDiagnostic.ON;
        }

        public void GetAnalogModuleStatusOption(out bool includeStatusAnalogInput, out bool includeStatusAnalogOutput)
        {
            includeStatusAnalogInput = true;
            includeStatusAnalogOutput = false;
        }

        public bool FindSafetyRelayModuleOnExpansionModuleSettings() => SafetyRelayModule;

        public int ReadCPUModuleType() => CPUModuleType;

        /// <summary>
        /// Every slot returns this same array, so any analog module reads whatever the test wrote.
        /// </summary>
        public byte[] GetExpansionModuleDataFromFAS(int slot) => AnalogSettings;

        /// <summary>
        /// Writes one channel's settings as the analog module keeps them: the sampling byte, the
        /// signal type (low 5 bits) with the data type (bits 5 and 6), then minimum, maximum and
        /// filter, and the thermistor's R0, B and T0.
        /// </summary>
        public void SetChannel(int channel, byte sampling, int signalType, int dataType, short min, short max, short filter = 0,
            short r0 = 0, short b = 0, short t0 = 0)
        {
            // Example: channel 3 with signal 12 and data type 2 puts sampling at byte 12 and 12 |
            // 64 = 76 at byte 13. Min goes at byte 40 and R0 at byte 88. Shift binds tighter than
            // |, and a signal type above 31 would run into the data type bits.
            AnalogSettings[6 + channel * 2] = sampling;
            AnalogSettings[7 + channel * 2] = (byte)(signalType | dataType << 5);
            int i = 22 + channel * 6;
            foreach (var value in new[] { min, max, filter })
            {
                // Each short takes two bytes in the machine's byte order, hence the step of 2.
                BitConverter.GetBytes(value).CopyTo(AnalogSettings, i);
                i += 2;
            }
            i = 70 + channel * 6;
            foreach (var value in new[] { r0, b, t0 })
            {
                BitConverter.GetBytes(value).CopyTo(AnalogSettings, i);
                i += 2;
            }
        }
    }
}

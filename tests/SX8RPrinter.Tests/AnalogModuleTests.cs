/*
 * Checks how PrintAnalogIOModuleSetting turns an analog module's raw settings bytes into printable
 * channel rows. Each test first sets the shared current CPU name, then fills a FakeUnit byte block
 * directly or through SetChannel, builds the setting for slot 1 and a module model, and compares
 * the channel strings. The CPU name has to be set before construction, because the first test
 * shows the device address offset changing with it.
 */
using System;
using System.Linq;
using ConfigurationManagement;
using ResourceManagement;
using SX8RPrinter.Data;
using Xunit;

namespace SX8RPrinter.Tests
{
    public class AnalogModuleTests
    {
        private static string Text(string key) => XMLResourceManager.Default.GetMLString(key);

        /// <summary>
        /// The 32-bit device address sits at byte 120 for SX8R-E and at 118 for SX8R-S. Both
        /// expected status values fit address + 1 + 2n for channel n: channel 5 gives 1 + 2×5 = 11.
        /// </summary>
        [Theory]
        [InlineData("SX8R-E", 120, 70000, "D70000")]
        [InlineData("SX8R-S", 118, 1000, "D1000")]
        public void DeviceAddressSitsWhereTheCPUsExpansionInterfaceSays(string cpu, int offset, int address, string firstData)
        {
            InternalSettings.Instance.CurrentCPUName = cpu;
            var unit = new FakeUnit();
            // For SX8R-E this fills bytes 120 to 123, the last four of the 124-byte block.
            BitConverter.GetBytes(address).CopyTo(unit.AnalogSettings, offset);

            var module = new PrintAnalogIOModuleSetting(1, "FC6A-L06A1", unit.AnalogSettings);

            Assert.Equal(firstData, module.Channels[0].Data);
            // Substring(1) drops the one-letter device prefix so the number can be parsed.
            Assert.Equal(address + 1, int.Parse(module.Channels[0].Status.Substring(1)));
            Assert.Equal(address + 11, int.Parse(module.Channels[5].Status.Substring(1)));
        }

        [Fact]
        public void ChannelValuesFollowSignalAndDataType()
        {
            InternalSettings.Instance.CurrentCPUName = "SX8R-E";
            var unit = new FakeUnit();
            // Expected: signal 4 with data type 0 prints min 253 as "25.3" and max -1 as "-0.1".
            // Filter 3 prints as "150" and sampling byte 0x40 as "100ms".
            unit.SetChannel(0, 0x40, 4, 0, 253, -1, filter: 3);
            // Signal 0 reads max -1 as unsigned 65535, and sampling byte 0x41 prints as "10ms".
            unit.SetChannel(1, 0x41, 0, 0, 0, -1);
            // Signal 8 with data type 2 prints min 1 as "100" and max 4 as "10000". Its thermistor
            // columns stay blank.
            unit.SetChannel(2, 0, 8, 2, 1, 4);
            unit.SetChannel(3, 0, 12, 2, 0, 100, r0: 10000, b: 3435, t0: 25);
            // Signal 3 with data type 2 ignores the stored 1 and 4 and prints the full range 0 to
            // 65535.
            unit.SetChannel(4, 0, 3, 2, 1, 4);
            // Signal 17 blanks min, filter and data format.
            unit.SetChannel(5, 0, 17, 0, 5, 5, filter: 3);
            // Data type 1 gives 65535 / 10 = "6553.5".
            unit.SetChannel(6, 0, 8, 1, 0, -1);

            var channels = new PrintAnalogIOModuleSetting(1, "FC6A-J8CU1", unit.AnalogSettings).Channels;

            Assert.Equal(new[] { "AI0", "25.3", "-0.1", "150", "100ms", Text("ANALOG_PARAM_CONFIG_C_UNIT_0") },
                new[] { channels[0].Channel, channels[0].Min, channels[0].Max, channels[0].Filter, channels[0].SamplingTime, channels[0].DataFormat });
            Assert.Equal(new[] { "65535", "10ms", Text("IDS_ANST_12BIT") }, new[] { channels[1].Max, channels[1].SamplingTime, channels[1].DataFormat });
            Assert.Equal(new[] { "100", "10000" }, new[] { channels[2].Min, channels[2].Max });
            Assert.Equal(new[] { "10000", "25", "3435", "" }, new[] { channels[3].R0, channels[3].T0, channels[3].B, channels[2].R0 });
            Assert.Equal(new[] { "0", "65535" }, new[] { channels[4].Min, channels[4].Max });
            Assert.Equal(new[] { Text("SIGNAL_TYPE_ITEM_17"), "", "", "" }, new[] { channels[5].SignalType, channels[5].Min, channels[5].Filter, channels[5].DataFormat });
            Assert.Equal("6553.5", channels[6].Max);
        }

        [Fact]
        public void OutputChannelsHaveNoFilterOrSamplingAndOtherModulesNoThermistorColumns()
        {
            InternalSettings.Instance.CurrentCPUName = "SX8R-E";
            var unit = new FakeUnit();
            // Channels 0 to 3 are inputs and channel 4 is the first output, AQ0. Filter 1 prints
            // as "50" on the input and blank on the output.
            unit.SetChannel(0, 0, 3, 0, 1, 4, filter: 1);
            unit.SetChannel(4, 0, 0, 2, 0, 1000, filter: 1);

            var module = new PrintAnalogIOModuleSetting(1, "FC6A-L06A1", unit.AnalogSettings);

            Assert.Equal(new[] { "AI0", "AI1", "AI2", "AI3", "AQ0", "AQ1" }, module.Channels.Select(c => c.Channel));
            Assert.Equal(new[] { "50", "", "1", "4" }, new[] { module.Channels[0].Filter, module.Channels[4].Filter, module.Channels[0].Min, module.Channels[0].Max });
            Assert.Equal(new[] { "", "1000" }, new[] { module.Channels[4].SamplingTime, module.Channels[4].Max });
            // This module prints no thermistor column labels.
            Assert.Equal("", module.R0Label + module.T0Label + module.BLabel);
        }
    }
}

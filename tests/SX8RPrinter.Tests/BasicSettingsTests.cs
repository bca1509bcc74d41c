/*
 * Checks the display strings PrintBasicSettings builds from a unit's connection, network and
 * self-diagnostic settings. The Unit helper sets connections 1 and 2, with connection 3
 * unspecified and connection 4 maintenance. Expected texts come from the same resource manager, so
 * no test depends on the current language.
 */
using CommonInterfaces;
using ResourceManagement;
using SX8RPrinter.Data;
using Xunit;
using P = CommonInterfaces.EnumProtocolTypeForConnectionSettings;

namespace SX8RPrinter.Tests
{
    public class BasicSettingsTests
    {
        private static string Text(string key) => XMLResourceManager.Default.GetMLString(key);

        /// <summary>
        /// Connection numbers are 1-based, so the array entry at index 0 is connection 1.
        /// </summary>
        private static FakeUnit Unit(P first, P second = P.UNSPECIFIED) => new FakeUnit { Protocols = new[] { first, second, P.UNSPECIFIED, P.MAINTENANCE } };

        /// <summary>
        /// Only connection 2 copies connection 1's mode when unspecified. Its port is 500 + 2 =
        /// "502". Connection 3, also unspecified, prints as unused with port "-".
        /// </summary>
        [Theory]
        [InlineData(P.ETHERNETIP, "IDS_CONNECTION_SETTING_ETHERNETIP")]
        [InlineData(P.CCLINK, "IDS_CONNECTION_SETTING_CCLINK")]
        public void UnspecifiedConnection2TakesTheModeOfConnection1(P first, string mode)
        {
            var settings = new PrintBasicSettings(Unit(first));

            Assert.Equal(Text(mode), settings.Connections[1].CommunicationMode);
            Assert.Equal("502", settings.Connections[1].PortNumber);
            Assert.Equal(Text("IDS_CONNECTION_SETTING_UNUSE"), settings.Connections[2].CommunicationMode);
            Assert.Equal("-", settings.Connections[2].PortNumber);
        }

        [Fact]
        public void ModbusShowsTheRestrictBoxAndTheAllowedAddressOnlyWhenRestricted()
        {
            // One unit object is changed between two constructions. The first result keeps its
            // checked box, so PrintBasicSettings takes its values when it is built.
            var unit = Unit(P.MAODBUS, P.MAODBUS);
            unit.AccessRestrict = true;
            unit.Port = EnumEthernetPortForConnectionSettings.PORT_2;
            var restricted = new PrintBasicSettings(unit);
            unit.AccessRestrict = false;
            var open = new PrintBasicSettings(unit);

            Assert.Equal($"☑ {Text("IDS_COMMUNICATION_RESTRICT")}", restricted.Connections[1].Access);
            Assert.Equal("10.0.0.2", restricted.Connections[1].AllowAccessByIpAddress);
            Assert.Equal(Text("IDS_COMMUNICATION_INTERFACE_ETHERNET2"), restricted.Connections[1].Interface);
            Assert.Equal($"☐ {Text("IDS_COMMUNICATION_RESTRICT")}", open.Connections[1].Access);
            Assert.Equal("", open.Connections[1].AllowAccessByIpAddress);
            // Connection 4 is maintenance and prints no access box.
            Assert.Equal("", restricted.Connections[3].Access);
            Assert.Equal("192.168.1.2", open.IPAddress2);
        }

        /// <summary>
        /// A timeout of 0 selects the "none" text, 500 prints in milliseconds, and 1500 prints as
        /// whole seconds, "1s".
        /// </summary>
        [Theory]
        [InlineData(0, "COMMUNICATION_TIMEOUT_NONE")]
        [InlineData(500, "500ms")]
        [InlineData(1500, "1s")]
        public void ModbusTimeoutPrintsNoneMillisecondsOrWholeSeconds(int timeout, string text)
        {
            var unit = Unit(P.MAODBUS);
            unit.TimeoutForSelfDiagnostic = timeout;

            var settings = new PrintBasicSettings(unit);

            Assert.Equal(Text(text), settings.CommunicationTimeout);
            // The digital-off row loses its label exactly when the timeout is 0. Otherwise it
            // shows ☑, because FakeUnit reports digital ON.
            Assert.Equal(timeout == 0, settings.CommunicationTimeoutDigitalOffLabel == "");
            Assert.Equal(timeout == 0 ? "" : "☑", settings.CommunicationTimeoutDigitalOff);
        }

        [Fact]
        public void UnusedConnection1HidesTheSelfDiagnosticPart()
        {
            var settings = new PrintBasicSettings(Unit(P.MAN_UNUSE));

            Assert.Equal("", settings.SelfDiagnosticLabel);
            Assert.Equal("", settings.CommunicationTimeoutDigitalOff);
        }

        [Fact]
        public void OtherProtocolsHideTheTimeoutAndNoSafetyRelayModuleHidesItsRow()
        {
            // The timeout label is hidden for EtherNet/IP, but the analog-off row keeps its label
            // and shows ☐ for FakeUnit's OFF.
            var unit = Unit(P.ETHERNETIP);
            unit.SafetyRelayModule = false;

            var settings = new PrintBasicSettings(unit);

            Assert.Equal("", settings.CommunicationTimeoutLabel);
            Assert.Equal("", settings.CommunicationTimeoutSafetyRelayOffLabel);
            Assert.Equal("☐", settings.CommunicationTimeoutAnalogOff);
            Assert.Equal(Text("IDS_COMMUNICATION_TIMEOUT_ANALOG_OFF"), settings.CommunicationTimeoutAnalogOffLabel);
        }

        [Fact]
        public void SendWaitTimeIsLabelledOnlyForCCLink()
        {
            var ccLink = new PrintBasicSettings(Unit(P.CCLINK));
            // The send wait label follows connection 1 only. CC-Link on connection 2 alone leaves
            // it blank.
            var modbus = new PrintBasicSettings(Unit(P.MAODBUS, P.CCLINK));

            Assert.Equal(Text("IDS_SEND_WAIT_TIME"), ccLink.SendWaitTimeLabel);
            Assert.Equal("20", ccLink.Connections[0].SendWaitTime);
            Assert.Equal("", modbus.SendWaitTimeLabel);
        }
    }
}

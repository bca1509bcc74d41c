/*
 * Turns a controller's basic settings into a printable snapshot of strings: localized labels
 * paired with value texts. The settings constructor reads an IFASForBasicSettings source once. It
 * reads the name and two network settings, builds four connection rows, then fills the
 * self-diagnostic timeout fields and the analog module status options. A label set to string.Empty
 * marks a section or column that the current settings leave out, while value fields start empty
 * and stay empty when no branch fills them. Checkbox states are printed as the characters ☑ and ☐.
 */
using CommonInterfaces;
using ConfigurationManagement;
using ResourceManagement;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SX8RPrinter.Data
{
    /// <summary>
    /// Every label below is resolved through XMLResourceManager.Default when the object is
    /// constructed, so the printed text is in whatever language is active at that moment.
    /// </summary>
    [DebuggerDisplay("DataForPrint={Title}")]
    public class PrintBasicSettings
    {

        public string Title { get; set; } = XMLResourceManager.Default.GetMLString("BASIC_SETTING_0");

        public string NameLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_NAME");

        /// <summary>
        /// Filled only by the settings constructor; the parameterless constructor leaves it empty.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        public string IPSettingsLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SX8R_BASE_IP_SETTING");

        public string EthernetPort1Label { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SX8R_BASE_ETHERNETPORT_1");

        public string EthernetPort2Label { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SX8R_BASE_ETHERNETPORT_2");

        public string IPAddressLabel { get; set; } = XMLResourceManager.Default.GetMLString("IP_ADDRESS_1");

        /// <summary>
        /// Holds the address of network setting 1 as a dotted string; the matching "2" properties
        /// hold network setting 2.
        /// </summary>
        public string IPAddress1 { get; set; } = string.Empty;

        public string IPAddress2 { get; set; } = string.Empty;

        public string SubnetMaskLabel { get; set; } = XMLResourceManager.Default.GetMLString("SUBNET_MASK_0");

        public string SubnetMask1 { get; set; } = string.Empty;

        public string SubnetMask2 { get; set; } = string.Empty;

        public string DefaultGatewayLabel { get; set; } = XMLResourceManager.Default.GetMLString("DEFAULT_GATEWAY_0");

        public string DefaultGateway1 { get; set; } = string.Empty;

        public string DefaultGateway2 { get; set; } = string.Empty;

        public string ConnectionLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SX8R_BASE_CONNECTION_SETTING");

        public string NoLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_NO");

        public string CommunicationModeLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_MODE");

        public string SendWaitTimeLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SEND_WAIT_TIME");

        public string InterfaceLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE");

        public string PortNumberLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_PORT_NUMBER");

        public string AccessLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_ACCESS");

        public string AllowAccessByIpAddressLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_ALLOW_ACCESS");

        /// <summary>
        /// The settings constructor appends one row per connection number 1 to 4 in order; after
        /// the parameterless constructor the list is empty.
        /// </summary>
        public List<PrintConnection> Connections { get; set; } = new List<PrintConnection>();

        public string SelfDiagnosticLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SX8R_BASE_SELF_DIAGNOSTIC");

        public string CommunicationTimeoutLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_TIMEOUT");

        /// <summary>
        /// Filled only when connection 1 uses the MAODBUS protocol; in every other case it stays
        /// empty.
        /// </summary>
        public string CommunicationTimeout { get; set; } = string.Empty;

        public string CommunicationTimeoutDigitalOffLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_TIMEOUT_DIGITAL_OFF");

        public string CommunicationTimeoutDigitalOff { get; set; } = string.Empty;

        public string CommunicationTimeoutAnalogOffLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_TIMEOUT_ANALOG_OFF");

        public string CommunicationTimeoutAnalogOff { get; set; } = string.Empty;

        public string CommunicationTimeoutSafetyRelayOffLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_TIMEOUT_SAFETY_RELAY_OFF");

        public string CommunicationTimeoutSafetyRelayOff { get; set; } = string.Empty;

        public string AnalogIOModuleStatusLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SX8R_BASE_ANALOG_MODULE_STATUS");

        public string IncludeStatusAnalogInputLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_INCLUDE_STATUS_ANALOG_INPUT");

        public string IncludeStatusAnalogInput { get; set; } = string.Empty;

        public string IncludeStatusAnalogOutputLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_INCLUDE_STATUS_ANALOG_OUTPUT");

        public string IncludeStatusAnalogOutput { get; set; } = string.Empty;

        /// <summary>
        /// Leaves every label at its localized default and every value empty, with no connection
        /// rows.
        /// </summary>
        public PrintBasicSettings()
        {

        }

        /// <summary>
        /// The connection loop must finish before the section-label checks that follow. Those
        /// checks only clear labels or fill self-diagnostic values and never touch the rows already
        /// built.
        /// </summary>
        public PrintBasicSettings(IFASForBasicSettings basicSettings)
        {
            Name = basicSettings.SX8RName;

            IPAddress1 = string.Join(".", basicSettings.GetIPAddressForNetworkSetting(1));
            SubnetMask1 = string.Join(".", basicSettings.GetSubnetMaskForNetworkSetting(1));
            DefaultGateway1 = string.Join(".", basicSettings.GetDefaultGatewayForNetworkSetting(1));

            IPAddress2 = string.Join(".", basicSettings.GetIPAddressForNetworkSetting(2));
            SubnetMask2 = string.Join(".", basicSettings.GetSubnetMaskForNetworkSetting(2));
            DefaultGateway2 = string.Join(".", basicSettings.GetDefaultGatewayForNetworkSetting(2));

            // These two are passed by ref, so GetOptionsForConnectionSettings writes each
            // connection's restrict flag and port into them before the switch reads them; the
            // initial values are only what goes in.
            bool accessRestrict = false;
            EnumEthernetPortForConnectionSettings connectionType = EnumEthernetPortForConnectionSettings.PORT_1;
            // Connection numbers run from 1 to 4, which gives exactly four rows.
            for (int connectionNo = 1; connectionNo < 5; connectionNo++)
            {
                var connection = new PrintConnection();

                // This call has to come before the switch, because the Interface text and the
                // Modbus access columns both read the values it writes.
                basicSettings.GetOptionsForConnectionSettings(connectionNo, ref accessRestrict, ref connectionType);
                connection.No = connectionNo.ToString();
                // The protocol decides which columns a row fills. PortNumber keeps its "-" default
                // in any branch that never sets it.
                switch (basicSettings.GetProtocolTypeForConnectionSettings(connectionNo))
                {
                    case EnumProtocolTypeForConnectionSettings.MAODBUS:
                        connection.CommunicationMode = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_MODBUS");
                        connection.Interface = (connectionType == EnumEthernetPortForConnectionSettings.PORT_1
                            ? XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET1")
                            : XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET2"));
                        connection.PortNumber = basicSettings.GetLocalPortNumberForConnectionSettings(connectionNo).ToString();
                        // Access shows the checkbox character, then a space, then the localized
                        // restrict text.
                        connection.Access = $"{(accessRestrict ? "☑" : "☐")} {XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_RESTRICT")}";
                        // The allowed address is printed only when restriction is on; otherwise
                        // the column is left blank.
                        connection.AllowAccessByIpAddress = accessRestrict ? string.Join(".", basicSettings.GetIPAddressFilterForConnectionSettings(connectionNo)) : string.Empty;
                        break;

                    // EtherNet/IP rows fill mode, interface and port but leave both access columns
                    // empty.
                    case EnumProtocolTypeForConnectionSettings.ETHERNETIP:
                        connection.CommunicationMode = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_ETHERNETIP");
                        connection.Interface = (connectionType == EnumEthernetPortForConnectionSettings.PORT_1
                            ? XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET1")
                            : XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET2"));
                        connection.PortNumber = basicSettings.GetLocalPortNumberForConnectionSettings(connectionNo).ToString();
                        break;

                    case EnumProtocolTypeForConnectionSettings.CCLINK:
                        connection.CommunicationMode = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_CCLINK");
                        // CC-Link is the only protocol whose row gets a send wait time.
                        connection.SendWaitTime = basicSettings.GetSendWaitTimeForConnectionSettings(connectionNo).ToString();
                        connection.Interface = (connectionType == EnumEthernetPortForConnectionSettings.PORT_1
                            ? XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET1")
                            : XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET2"));
                        connection.PortNumber = basicSettings.GetLocalPortNumberForConnectionSettings(connectionNo).ToString();
                        break;

                    case EnumProtocolTypeForConnectionSettings.MAINTENANCE:
                        connection.CommunicationMode = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_MAINTENANCE");
                        connection.Interface = (connectionType == EnumEthernetPortForConnectionSettings.PORT_1
                            ? XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET1")
                            : XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET2"));
                        connection.PortNumber = basicSettings.GetLocalPortNumberForConnectionSettings(connectionNo).ToString();
                        break;

                    // An unspecified connection 2 is printed with connection 1's protocol name and
                    // its own port when connection 1 is EtherNet/IP or CC-Link. Every other
                    // unspecified connection is printed as unused.
                    default:
                        // Unspecified
                        if ((connectionNo == 2) && (basicSettings.GetProtocolTypeForConnectionSettings(1) == EnumProtocolTypeForConnectionSettings.ETHERNETIP))
                        {
                            connection.CommunicationMode = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_ETHERNETIP");
                            connection.Interface = (connectionType == EnumEthernetPortForConnectionSettings.PORT_1
                                ? XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET1")
                                : XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET2"));
                            connection.PortNumber = basicSettings.GetLocalPortNumberForConnectionSettings(connectionNo).ToString();
                        }
                        else if ((connectionNo == 2) && (basicSettings.GetProtocolTypeForConnectionSettings(1) == EnumProtocolTypeForConnectionSettings.CCLINK))
                        {
                            connection.CommunicationMode = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_CCLINK");
                            connection.Interface = (connectionType == EnumEthernetPortForConnectionSettings.PORT_1
                                ? XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET1")
                                : XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET2"));
                            connection.PortNumber = basicSettings.GetLocalPortNumberForConnectionSettings(connectionNo).ToString();
                        }
                        else
                        {
                            // Unused rows still show an interface, but they set no port, so
                            // PortNumber prints as "-".
                            connection.CommunicationMode = XMLResourceManager.Default.GetMLString("IDS_CONNECTION_SETTING_UNUSE");
                            connection.Interface = (connectionType == EnumEthernetPortForConnectionSettings.PORT_1
                                ? XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET1")
                                : XMLResourceManager.Default.GetMLString("IDS_COMMUNICATION_INTERFACE_ETHERNET2"));
                        }
                        break;
                }
                // Rows are added in connection-number order, so Connections[0] is connection 1.
                Connections.Add(connection);
            }

            // The send wait time column heading follows connection 1 alone: it is cleared unless
            // connection 1 is CC-Link, even if a later row holds a send wait time.
            if (basicSettings.GetProtocolTypeForConnectionSettings(1) != EnumProtocolTypeForConnectionSettings.CCLINK)
            {
                this.SendWaitTimeLabel = string.Empty;
            }

            // Connection 1's protocol decides what the self-diagnostic section shows.
            var ptypeFor1 = basicSettings.GetProtocolTypeForConnectionSettings(1);
            // For MAN_UNUSE only the section heading is cleared; the timeout sub-labels keep their
            // text and their values stay empty.
            if (ptypeFor1 == EnumProtocolTypeForConnectionSettings.MAN_UNUSE)
            {
                this.SelfDiagnosticLabel = string.Empty;
            }
            else
            {
                if (ptypeFor1 == EnumProtocolTypeForConnectionSettings.MAODBUS)
                {
                    // A timeout of 0 is printed as the localized "none" text instead of a number.
                    if (basicSettings.TimeoutForSelfDiagnostic == 0)
                    {
                        this.CommunicationTimeout = XMLResourceManager.Default.GetMLString("COMMUNICATION_TIMEOUT_NONE");
                    }
                    else
                    {
                        // Values of 1000 and above are divided by 1000 and shown with "s", so 5000
                        // prints "5s"; smaller values keep "ms", so 500 prints "500ms".
                        this.CommunicationTimeout = basicSettings.TimeoutForSelfDiagnostic >= 1000
                            ? $"{basicSettings.TimeoutForSelfDiagnostic/1000}s"
                            : $"{basicSettings.TimeoutForSelfDiagnostic}ms";
                    }

                    // With no timeout, the three off-action labels are cleared and their values
                    // are never read.
                    if (basicSettings.TimeoutForSelfDiagnostic == 0)
                    {
                        this.CommunicationTimeoutDigitalOffLabel = this.CommunicationTimeoutAnalogOffLabel = this.CommunicationTimeoutSafetyRelayOffLabel = string.Empty;
                    }
                    else
                    {
                        // The three values start at their enum defaults and are passed by ref for
                        // the call to fill.
                        EnumDuringCommunicationTimeoutForSelfDiagnostic digital = default, analog = default, safetyrelay = default;
                        basicSettings.GetDuringCommunicationTimeoutForSelfDiagnostic(ref digital, ref analog, ref safetyrelay);

                        // ON prints as ☑ and any other value prints as ☐.
                        this.CommunicationTimeoutDigitalOff = digital == EnumDuringCommunicationTimeoutForSelfDiagnostic.ON ? "☑" : "☐";
                        this.CommunicationTimeoutAnalogOff = analog == EnumDuringCommunicationTimeoutForSelfDiagnostic.ON ? "☑" : "☐";
                        this.CommunicationTimeoutSafetyRelayOff = safetyrelay == EnumDuringCommunicationTimeoutForSelfDiagnostic.ON ? "☑" : "☐";
                    }
                }
                else
                {
                    // For protocols other than MAODBUS the timeout row is hidden, but the three
                    // off-action checkboxes are always filled.
                    this.CommunicationTimeoutLabel = string.Empty;

                    EnumDuringCommunicationTimeoutForSelfDiagnostic digital = default, analog = default, safetyrelay = default;
                    basicSettings.GetDuringCommunicationTimeoutForSelfDiagnostic(ref digital, ref analog, ref safetyrelay);

                    this.CommunicationTimeoutDigitalOff = digital == EnumDuringCommunicationTimeoutForSelfDiagnostic.ON ? "☑" : "☐";
                    this.CommunicationTimeoutAnalogOff = analog == EnumDuringCommunicationTimeoutForSelfDiagnostic.ON ? "☑" : "☐";
                    this.CommunicationTimeoutSafetyRelayOff = safetyrelay == EnumDuringCommunicationTimeoutForSelfDiagnostic.ON ? "☑" : "☐";
                }

                // The safety relay row is hidden only when the source also implements IFAS_base
                // and finds no safety relay module. A source that does not implement IFAS_base
                // keeps the label.
                var baseSettings = basicSettings as IFAS_base;
                if ((baseSettings != null) && (!baseSettings.FindSafetyRelayModuleOnExpansionModuleSettings()))
                {
                    this.CommunicationTimeoutSafetyRelayOffLabel = string.Empty;
                }
            }

            bool includeStatusAnalogInput, includeStatusAnalogOutput;
            // The analog status options are read whatever protocols are set.
            basicSettings.GetAnalogModuleStatusOption(out includeStatusAnalogInput, out includeStatusAnalogOutput);
            this.IncludeStatusAnalogInput = includeStatusAnalogInput ? "☑" : "☐";
            this.IncludeStatusAnalogOutput = includeStatusAnalogOutput ? "☑" : "☐";
        }


        /// <summary>
        /// One printed row of the connection table, holding only display strings.
        /// </summary>
        [DebuggerDisplay("{No}, {CommunicationMode}")]
        public class PrintConnection
        {
            public string No { get; set; } = string.Empty;

            public string CommunicationMode { get; set; } = string.Empty;

            public string SendWaitTime { get; set; } = string.Empty;

            public string Interface { get; set; } = string.Empty;

            /// <summary>
            /// "-" is what prints for rows whose branch sets no port, which means the unused rows.
            /// </summary>
            public string PortNumber { get; set; } = "-";

            public string Access { get; set; } = string.Empty;

            public string AllowAccessByIpAddress { get; set; } = string.Empty;

        }

    }
}

using System.Collections.Generic;
using ExpansionModuleEditor;

namespace CommonInterfaces
{
    public enum EnumEthernetPortForConnectionSettings
    {
        PORT_1,
        PORT_2
    }

    public enum EnumProtocolTypeForConnectionSettings
    {
        UNSPECIFIED,
        MAN_UNUSE,
        MAODBUS,
        ETHERNETIP,
        CCLINK,
        MAINTENANCE
    }

    public enum EnumDuringCommunicationTimeoutForSelfDiagnostic
    {
        OFF,
        ON
    }

    /// <summary>
    /// The unit's basic settings, handed in by the owning program. Addresses are their bytes, most
    /// significant first; numbers count connections and network settings from 1.
    /// </summary>
    public interface IFASForBasicSettings
    {
        string SX8RName { get; }

        byte[] GetIPAddressForNetworkSetting(int settingNo);

        byte[] GetSubnetMaskForNetworkSetting(int settingNo);

        byte[] GetDefaultGatewayForNetworkSetting(int settingNo);

        void GetOptionsForConnectionSettings(int connectionNo, ref bool accessRestrict, ref EnumEthernetPortForConnectionSettings port);

        EnumProtocolTypeForConnectionSettings GetProtocolTypeForConnectionSettings(int connectionNo);

        int GetLocalPortNumberForConnectionSettings(int connectionNo);

        byte[] GetIPAddressFilterForConnectionSettings(int connectionNo);

        int GetSendWaitTimeForConnectionSettings(int connectionNo);

        /// <summary>Communication timeout in ms; 0 is none.</summary>
        int TimeoutForSelfDiagnostic { get; }

        void GetDuringCommunicationTimeoutForSelfDiagnostic(ref EnumDuringCommunicationTimeoutForSelfDiagnostic digital,
            ref EnumDuringCommunicationTimeoutForSelfDiagnostic analog, ref EnumDuringCommunicationTimeoutForSelfDiagnostic safetyRelay);

        void GetAnalogModuleStatusOption(out bool includeStatusAnalogInput, out bool includeStatusAnalogOutput);
    }

    public interface IFAS_base
    {
        bool FindSafetyRelayModuleOnExpansionModuleSettings();
    }

    public interface IFASforExpansionModule
    {
        /// <summary>The CPU type code read from the controller.</summary>
        int ReadCPUModuleType();

        /// <summary>The raw settings bytes of the module in <paramref name="slot"/>.</summary>
        byte[] GetExpansionModuleDataFromFAS(int slot);
    }

    public interface IFC6AExpansionModulesInfo
    {
        /// <summary>One list of modules per panel line.</summary>
        List<List<FC6AExpansionModule>> FC6AExpansionModuleList { get; }
    }
}

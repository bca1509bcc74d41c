using System.Collections.Generic;
using System.Linq;
using CommonInterfaces;
using XMLModulesProvider;

namespace ExpansionModuleEditor
{
    public static class EMConstants
    {
        /// <summary>The panel line that holds the CPU and the modules attached to it.</summary>
        public const int ConfPanelLineCPU = 0;
    }

    /// <summary>
    /// How an expansion module takes part in analog I/O; NotAnalog (255) for any other module.
    /// </summary>
    public enum EnumAnalogModuleType
    {
        Input = 0,
        Output = 1,
        Mixed = 2,
        NotAnalog = 255
    }

    /// <summary>
    /// One place on a panel line. The type is the model name from the module list, empty for an
    /// empty place; the cartridge fields stay empty for a module without a cartridge.
    /// </summary>
    public class FC6AExpansionModule
    {
        public string FC6AExpansionModuleType { get; set; } = string.Empty;

        public string CartridgeName { get; set; } = string.Empty;

        public string CartridgeModel { get; set; } = string.Empty;

        public string CartridgeType { get; set; } = string.Empty;
    }

    public class FC6AExpansionModulesInfo : IFC6AExpansionModulesInfo
    {
        public List<List<FC6AExpansionModule>> FC6AExpansionModuleList { get; } = new List<List<FC6AExpansionModule>> { new List<FC6AExpansionModule>() };

        public static bool IsCPUModule(string moduleType) => XMLModuleListProvider.Instance.GetModuleCPUInfo(moduleType) != null;

        public static bool IsExpansionBoosterModule(string moduleType) => XMLModuleListProvider.Instance.GetExpansionModuleInfo(moduleType)?.Booster == true;

        public static EnumAnalogModuleType GetExpansionModuleTypeForAnalogModule(string moduleType)
        {
            int inputs = FC6AAnalogIOModule.GetNoOfInputChannelsForCurrentModule(moduleType);
            int outputs = FC6AAnalogIOModule.GetNoOfOutputChannelsForCurrentModule(moduleType);
            if (inputs > 0)
            {
                return outputs > 0 ? EnumAnalogModuleType.Mixed : EnumAnalogModuleType.Input;
            }
            return outputs > 0 ? EnumAnalogModuleType.Output : EnumAnalogModuleType.NotAnalog;
        }

        /// <summary>
        /// The model name that the analog settings rules use. Every module in the module list is
        /// of the removable screw terminal type, so that is the model itself.
        /// </summary>
        public static string GetAnalogModuleNameOfRemovableScrewType(string moduleType) => moduleType;

        /// <summary>The model of the CPU with that type code, empty for an unknown code.</summary>
        public string GetCPUModuleStringFromType(int cpuType) => XMLModuleListProvider.Instance.CPUs.FirstOrDefault(cpu => cpu.Type == cpuType)?.Name ?? string.Empty;
    }

    public static class FC6AAnalogIOModule
    {
        public static int GetNoOfInputChannelsForCurrentModule(string moduleType) => XMLModuleListProvider.Instance.GetExpansionModuleInfo(moduleType)?.Inputs ?? 0;

        public static int GetNoOfOutputChannelsForCurrentModule(string moduleType) => XMLModuleListProvider.Instance.GetExpansionModuleInfo(moduleType)?.Outputs ?? 0;
    }

    public static class ExpansionModuleEditorForm
    {
        /// <summary>
        /// The total width in mm of the modules on <paramref name="line"/> and the height of the
        /// tallest; empty places and unknown models count nothing.
        /// </summary>
        public static void CalculateTotalAndAllowLateralDimension(string cpuName, List<List<FC6AExpansionModule>> moduleList, int line,
            FC6AExpansionModulesInfo modulesInfo, out double totalWidth, out double totalHeight)
        {
            var modules = moduleList[line].Select(module => XMLModuleListProvider.Instance.GetModuleInfo(module.FC6AExpansionModuleType))
                                          .Where(module => module != null).ToList();
            totalWidth = modules.Sum(module => module!.Width);
            totalHeight = modules.Count == 0 ? 0 : modules.Max(module => module!.Height);
        }

        /// <summary>
        /// Fills the name, model and type of the given module's own cartridge; empty where the
        /// module has none.
        /// </summary>
        public static void GetModuleCartridgeName(FC6AExpansionModule module, FC6AExpansionModulesInfo modulesInfo, int line, int index,
            ref string cartridgeName, ref string cartridgeModel, ref string cartridgeType)
        {
            cartridgeName = module.CartridgeName;
            cartridgeModel = module.CartridgeModel;
            cartridgeType = module.CartridgeType;
        }
    }
}

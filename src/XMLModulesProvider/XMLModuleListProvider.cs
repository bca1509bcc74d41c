using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace XMLModulesProvider
{
    /// <summary>
    /// The CPUs and expansion modules known to the program, read from ModuleList.xml embedded in
    /// the assembly. Widths and heights are in mm.
    /// </summary>
    public class XMLModuleListProvider
    {
        public static XMLModuleListProvider Instance { get; } = new XMLModuleListProvider();

        private readonly ModuleList _list;

        private XMLModuleListProvider()
        {
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SX8RPrinter.XMLModulesProvider.ModuleList.xml");
            _list = (ModuleList)new XmlSerializer(typeof(ModuleList)).Deserialize(stream);
        }

        public List<ModuleCPUInfo> CPUs => _list.CPUs;

        /// <summary>The CPU named <paramref name="cpuName"/>, null for an unknown name.</summary>
        public ModuleCPUInfo? GetModuleCPUInfo(string cpuName) => _list.CPUs.FirstOrDefault(cpu => cpu.Name == cpuName);

        /// <summary>The expansion module of that model, null for an unknown one or a CPU.</summary>
        public ExpansionModuleInfo? GetExpansionModuleInfo(string name) => _list.Modules.FirstOrDefault(module => module.Name == name);

        /// <summary>The CPU or expansion module of that model, null for an unknown one.</summary>
        public ModuleInfo? GetModuleInfo(string name) => (ModuleInfo?)GetModuleCPUInfo(name) ?? GetExpansionModuleInfo(name);
    }

    [XmlRoot("ModuleList")]
    public class ModuleList
    {
        [XmlElement("CPU")]
        public List<ModuleCPUInfo> CPUs { get; set; } = new List<ModuleCPUInfo>();

        [XmlElement("Module")]
        public List<ExpansionModuleInfo> Modules { get; set; } = new List<ExpansionModuleInfo>();
    }

    public class ModuleInfo
    {
        [XmlAttribute]
        public string Name { get; set; } = string.Empty;

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public double Height { get; set; }
    }

    public class ModuleCPUInfo : ModuleInfo
    {
        /// <summary>The type code the controller reports for this CPU.</summary>
        [XmlAttribute]
        public int Type { get; set; }

        public SupportsModule? SupportsModule { get; set; }
    }

    public class SupportsModule
    {
        /// <summary>True where the CPU keeps an analog module's device address in 4 bytes.</summary>
        [XmlAttribute]
        public bool ExpansionInterface { get; set; }
    }

    public class ExpansionModuleInfo : ModuleInfo
    {
        [XmlAttribute]
        public bool Booster { get; set; }

        [XmlAttribute]
        public int Inputs { get; set; }

        [XmlAttribute]
        public int Outputs { get; set; }
    }
}

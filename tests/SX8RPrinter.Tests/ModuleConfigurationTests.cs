/*
 * Builds one CPU line of expansion modules and checks the module rows, total width text and analog
 * block that PrintModuleConfiguration derives from it.
 */
using System.Linq;
using ConfigurationManagement;
using ExpansionModuleEditor;
using ResourceManagement;
using SX8RPrinter.Data;
using Xunit;

namespace SX8RPrinter.Tests
{
    public class ModuleConfigurationTests
    {
        private static string Text(string key) => XMLResourceManager.Default.GetMLString(key);

        [Fact]
        public void ModuleListNumbersSlotsSkipsEmptyPlacesAndLeavesBoostersOut()
        {
            InternalSettings.Instance.CurrentCPUName = "SX8R-E";
            var info = new FC6AExpansionModulesInfo();
            // Expected: the untyped entry is dropped and the EXM24 gets a blank slot number, so
            // the next module is Slot 2. The cartridge type is appended in parentheses.
            info.FC6AExpansionModuleList[EMConstants.ConfPanelLineCPU].AddRange(new[]
            {
                new FC6AExpansionModule { FC6AExpansionModuleType = "SX8R-E" },
                new FC6AExpansionModule(),
                new FC6AExpansionModule { FC6AExpansionModuleType = "FC6A-N08B1", CartridgeModel = "C-1", CartridgeType = "T1" },
                new FC6AExpansionModule { FC6AExpansionModuleType = "FC6A-EXM24" },
                new FC6AExpansionModule { FC6AExpansionModuleType = "FC6A-J8CU1" },
            });
            // CPU module type 2 makes the CPU row print "SX8R-S" although the list entry says
            // SX8R-E.
            var unit = new FakeUnit { CPUModuleType = 2 };

            var configuration = new PrintModuleConfiguration(info, unit, "image.png");

            Assert.Equal(new[] { "Slot 0", "Slot 1", "", "Slot 2" }, configuration.Modules.Select(m => m.SlotNo));
            Assert.Equal(new[] { "SX8R-S", "FC6A-N08B1(T1)", "FC6A-EXM24", "FC6A-J8CU1" }, configuration.Modules.Select(m => m.Model));
            Assert.Equal(string.Format(Text("EXPORT_LATERAL_DIMENSION_1"), "130.2"), configuration.TotalWdith);
            // Only the J8CU1 gets an analog block, numbered by its slot, 2.
            Assert.Equal(string.Format(Text("ANALOG_MODULE_SLOT_0"), 2, "FC6A-J8CU1"), configuration.AnalogIOModuleSettings.Single().Module);
        }
    }
}

/*
 * Renders each report section the way Export does, using reflection to reach WordPrinter's private
 * section data, embedded XSLT reader and ConvertHTML transform. The result must be well-formed XML
 * beginning with its declaration, because it is loaded into an XmlDocument and queried with XPath.
 * Field and resource names passed in must match WordPrinter's exactly.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using CommonInterfaces;
using ConfigurationManagement;
using ExpansionModuleEditor;
using ResourceManagement;
using Xunit;

namespace SX8RPrinter.Tests
{
    /// <summary>
    /// Renders each section as Export does, with WordPrinter's own ConvertHTML and ReadAllText.
    /// </summary>
    public class ReportLayoutTests
    {
        private static string Text(string key) => XMLResourceManager.Default.GetMLString(key);

        private static XmlDocument Render(WordPrinter printer, string field, string style)
        {
            // Both Static and Instance are set, because the data is an instance field while both
            // methods are static and invoked with a null target.
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            var data = typeof(WordPrinter).GetField(field, Private).GetValue(printer);
            var xslt = typeof(WordPrinter).GetMethod("ReadAllText", Private).Invoke(null, new object[] { "SX8RPrinter.Data.XSLT." + style });
            var html = (string)typeof(WordPrinter).GetMethod("ConvertHTML", Private).Invoke(null, new[] { data, xslt });
            Assert.StartsWith("<?xml", html);
            var document = new XmlDocument();
            document.LoadXml(html);
            return document;
        }

        /// <summary>
        /// Texts trims each node so whitespace from the stylesheet does not affect comparisons.
        /// </summary>
        private static string[] Texts(XmlDocument html, string xpath) => html.SelectNodes(xpath).Cast<XmlNode>().Select(node => node.InnerText.Trim()).ToArray();

        [Fact]
        public void BasicSettingsShowTheValuesAndHideBlankLabelledRowsAndColumns()
        {
            var printer = new WordPrinter();
            // A timeout of 0 makes the self-diagnostic table show only the "none" text.
            printer.SetBasicSettingsData(new FakeUnit { TimeoutForSelfDiagnostic = 0 });

            var html = Render(printer, "_printBasicSettings", "BasicSettingsStyle.xslt");

            Assert.Equal(Text("BASIC_SETTING_0"), Texts(html, "//h1").Single());
            Assert.Equal(new[] { "192.168.1.1", "192.168.1.2" }, Texts(html, $"//tr[th='{Text("IP_ADDRESS_1")}']/td"));
            // The row for connection 1 shows number, Modbus mode, Ethernet 1, port 501, an
            // unchecked restrict box and an empty allowed address.
            Assert.Equal(new[] { "1", Text("IDS_CONNECTION_SETTING_MODBUS"), Text("IDS_COMMUNICATION_INTERFACE_ETHERNET1"), "501", $"☐ {Text("IDS_COMMUNICATION_RESTRICT")}", "" },
                Texts(html, "//tr[td='1']/td"));
            // Six header cells match the six cells of the connection row, so columns whose label
            // is blank are left out.
            Assert.Equal(6, html.SelectNodes($"//tr[th='{Text("IDS_CONNECTION_SETTING_NO")}']/th").Count);
            Assert.Equal(new[] { Text("COMMUNICATION_TIMEOUT_NONE") }, Texts(html, $"//h2[.='{Text("IDS_SX8R_BASE_SELF_DIAGNOSTIC")}']/following-sibling::table[1]/tr/td"));
        }

        [Fact]
        public void ModuleConfigurationShowsTheModulesTheImageAndTheAnalogBlock()
        {
            InternalSettings.Instance.CurrentCPUName = "SX8R-E";
            var info = new FC6AExpansionModulesInfo();
            info.FC6AExpansionModuleList[EMConstants.ConfPanelLineCPU].Add(new FC6AExpansionModule { FC6AExpansionModuleType = "SX8R-E" });
            info.FC6AExpansionModuleList[EMConstants.ConfPanelLineCPU].Add(new FC6AExpansionModule { FC6AExpansionModuleType = "FC6A-L06A1" });
            var printer = new WordPrinter();
            // The bitmap is expected to be saved to a file whose path fills both src and alt.
            printer.SetModuleConfigurationData(new FakeUnit(), info, new Bitmap(8, 8));

            var html = Render(printer, "_printModuleConfiguration", "ModuleConfigurationStyle.xslt");

            var image = (XmlElement)html.SelectSingleNode("//img");
            Assert.True(File.Exists(image.GetAttribute("src")));
            Assert.Equal(image.GetAttribute("src"), image.GetAttribute("alt"));
            Assert.Equal(new[] { "Slot 0", "SX8R-E", "Slot 1", "FC6A-L06A1" }, Texts(html, "/div/table[2]/tr/td"));
            Assert.Equal(string.Format(Text("ANALOG_MODULE_SLOT_0"), 1, "FC6A-L06A1"), Texts(html, "//h3").Single());
            Assert.Equal(new[] { "Channel", "Filter", "Sampling Time", "Signal Type", "Data Type", "Minimum", "Maximum", "Data", "Status" },
                Texts(html, "//h3/following-sibling::table[1]/tr[1]/th"));
            // One header row plus the L06A1's six channels gives 7.
            Assert.Equal(7, html.SelectNodes("//h3/following-sibling::table[1]/tr").Count);
        }

        [Fact]
        public void SharedMemoryMergesSpannedCellsAndLeavesEmptyProtocolsOut()
        {
            var printer = new WordPrinter();
            // First index is the HTML column and second the HTML row. The int is a row span, so
            // "1" and "FC6A-N08B1" each cover rows 2 and 3.
            var table = new (string, int)[6, 3]
            {
                { ("Slot", 1), ("1", 2), ("", 1) }, { ("Module", 1), ("FC6A-N08B1", 2), ("", 1) }, { ("Device", 1), ("I0", 1), ("I1", 1) },
                { ("Description", 1), ("", 1), ("", 1) }, { ("Address", 1), ("0", 1), ("1", 1) }, { ("Size", 1), ("1", 1), ("1", 1) },
            };
            // The null tables yield no section, so only the input relay and RX headings appear.
            printer.SetModbusTCPServerDataOfSharedMemory(table, null, null, null);
            printer.SetCCLinkIEFieldBasicSlaveDataOfSharedMemory(2, new[,] { { ("1", 1) }, { ("M", 1) }, { ("D", 1) }, { ("", 1) }, { ("RX0", 1) }, { ("1", 1) } }, null, null, null);

            var html = Render(printer, "_printSharedMemory", "SharedMemoryStyle.xslt");

            Assert.Equal(new[] { Text("IDS_SX8R_SHARED_MEMORY"), Text("IDS_TAB_MODBUS"), Text("IDS_TAB_CCLINK") }, Texts(html, "//h1|//h2"));
            Assert.Equal(new[] { Text("IDS_SX8R_MODBUS_INPUTRELAY"), Text("IDS_SX8R_CCLINK_RX") }, Texts(html, "//h3"));
            Assert.Equal($"2 {Text("IDS_NUMOCCUPIEDSTATIONS")}", Texts(html, $"//tr[th='{Text("IDS_NUMOCCUPIEDSTATION_0")}']/td").Single());
            var modbus = html.SelectSingleNode("//h3[1]/following-sibling::table[1]");
            // Row 3 has 4 cells because the two spanned cells from row 2 are omitted there.
            Assert.Equal(new[] { 6, 6, 4 }, modbus.SelectNodes("tr").Cast<XmlNode>().Select(row => row.SelectNodes("td").Count));
            Assert.Equal(new[] { "2", "2" }, modbus.SelectNodes("tr/td/@rowspan").Cast<XmlNode>().Select(a => a.Value));
            Assert.Equal(new[] { "I1", "", "1", "1" }, modbus.SelectNodes("tr[3]/td").Cast<XmlNode>().Select(td => td.InnerText.Trim()));
        }
    }
}

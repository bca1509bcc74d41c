/*
 * Gathers the shared-memory layout of three network protocols into printable tables, with
 * localized headings looked up when an instance is built. Callers pass each memory area as a
 * two-dimensional array of text-and-span pairs, indexed column first and row second. Each Set
 * method wraps every non-null array in a device object, names it with a localized string and
 * appends it to that protocol's list. Each device constructor first runs SetHideTableData, which
 * zeroes the spans of cells covered by a merged cell above them, then copies the six columns of
 * every row into TableData cells.
 */
using System.Collections.Generic;
using ResourceManagement;

namespace SX8RPrinter.Data
{
    public class PrintSharedMemory
    {
        public PrintSharedMemory()
        {
        }


        /// <summary>
        /// Each label is fetched from the resource manager once, when the instance is constructed,
        /// so the stored strings stay as they were at that moment.
        /// </summary>
        public string Title { get; set; } = XMLResourceManager.Default.GetMLString("IDS_SX8R_SHARED_MEMORY");

        // Modbus TCP
        public string ModbusTCPServerLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_TAB_MODBUS");
        public List<PrintModbusTCPServerDevice> ModbusTCPServer { get; set; } = new List<PrintModbusTCPServerDevice>();

        // EIP
        public string EthernetIPAdapterLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_TAB_EIP");
        public List<PrintEthernetIPAdapterDevice> EthernetIPAdapter { get; set; } = new List<PrintEthernetIPAdapterDevice>();

        // CC-Link IE Field Basic
        public string CCLinkIEFieldBasicSlaveLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_TAB_CCLINK");
        public string NumberOfOccupiedStationLabel { get; set; } = XMLResourceManager.Default.GetMLString("IDS_NUMOCCUPIEDSTATION_0");
        /// <summary>
        /// Stays empty until SetCCLinkIEFieldBasicSlave builds the count text.
        /// </summary>
        public string NumberOfOccupiedStation { get; set; } = string.Empty;
        public List<PrintCCLinkIEFieldBasicSlaveDevice> CCLinkIEFieldBasicSlave { get; set; } = new List<PrintCCLinkIEFieldBasicSlaveDevice>();



        #region Method

        /// <summary>
        /// Appends rather than replaces, so calling it twice lists the same areas twice. Null
        /// arguments are skipped, and the remaining areas keep the parameter order: input relay,
        /// input register, coil relay, holding register.
        /// </summary>
        public void SetModbusTCPServer(
            (string, int)[,] inputRelay, (string, int)[,] inputRegiseter,
            (string, int)[,] coilRelay, (string, int)[,] holdRegister)
        {
            if (inputRelay != null)
                ModbusTCPServer.Add(new PrintModbusTCPServerDevice(inputRelay) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_MODBUS_INPUTRELAY") });
            if (inputRegiseter != null)
                ModbusTCPServer.Add(new PrintModbusTCPServerDevice(inputRegiseter) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_MODBUS_INPUTREGISTER") });
            if (coilRelay != null)
                ModbusTCPServer.Add(new PrintModbusTCPServerDevice(coilRelay) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_MODBUS_COILRELAY") });
            if (holdRegister != null)
                ModbusTCPServer.Add(new PrintModbusTCPServerDevice(holdRegister) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_MODBUS_HOLDREGISTER") });
        }

        /// <summary>
        /// Adds the input area before the output area and skips either one when null; like the
        /// other Set methods it appends to the existing list.
        /// </summary>
        public void SetEthernetIPAdapter(
            (string, int)[,] inTO, (string, int)[,] outOT)
        {
            if (inTO != null)
                EthernetIPAdapter.Add(new PrintEthernetIPAdapterDevice(inTO) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_EIP_IN") });
            if (outOT != null)
                EthernetIPAdapter.Add(new PrintEthernetIPAdapterDevice(outOT) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_EIP_OUT") });
        }

        public void SetCCLinkIEFieldBasicSlave(
            int occupiedStation,
            (string, int)[,] rx, (string, int)[,] rwr,
            (string, int)[,] ry, (string, int)[,] rww)
        {
            // For an occupiedStation of 2 this gives "2 " followed by the localized station word.
            // The text is set even when all four arrays are null, and a later call overwrites it.
            NumberOfOccupiedStation = occupiedStation.ToString() + @" " + XMLResourceManager.Default.GetMLString("IDS_NUMOCCUPIEDSTATIONS");
            if (rx != null)
                CCLinkIEFieldBasicSlave.Add(new PrintCCLinkIEFieldBasicSlaveDevice(rx) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_CCLINK_RX") });
            if (rwr != null)
                CCLinkIEFieldBasicSlave.Add(new PrintCCLinkIEFieldBasicSlaveDevice(rwr) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_CCLINK_RWR") });
            if (ry != null)
                CCLinkIEFieldBasicSlave.Add(new PrintCCLinkIEFieldBasicSlaveDevice(ry) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_CCLINK_RY") });
            if (rww != null)
                CCLinkIEFieldBasicSlave.Add(new PrintCCLinkIEFieldBasicSlaveDevice(rww) { DeviceName = XMLResourceManager.Default.GetMLString("IDS_SX8R_CCLINK_RWW") });
        }

        /// <summary>
        /// Changes the array in place. For each cell whose span is above 1, span minus one cells
        /// below it in the same column get span 0. Rows are walked top-down, so a zeroed cell is
        /// reached only after it is zeroed and is never treated as the start of a merge. Example: a
        /// column with spans 3, 1, 1, 2, 1 ends as 3, 0, 0, 2, 0.
        /// </summary>
        public static void SetHideTableData((string, int)[,] table)
        {
            for (int i = 0; i < table.GetLength(1); i++)
            {
                for (int j = 0; j < table.GetLength(0); j++)
                {
                    if (table[j, i].Item2 > 1)
                    {
                        for (int k = 1; k < table[j, i].Item2; k++)
                        {
                            // The first index is the column and the second the row, so i + k moves
                            // down within column j.
                            table[j, i + k].Item2 = 0;
                        }
                    }
                }
            }
        }
        #endregion

        #region Inner Class
        /// <summary>
        /// One printed cell: its text and how many rows it covers, where 0 marks a cell lying under
        /// a merged cell above it.
        /// </summary>
        public class TableData
        {
            public TableData() { }
            public string Text { get; set; } = string.Empty;
            /// <summary>
            /// Defaults to 0 when never assigned, the same value SetHideTableData uses for covered
            /// cells.
            /// </summary>
            public int RowSpan { get; set; }
        }

        #region Modbus TCP Server
        public class PrintModbusTCPServerDevice
        {
            /// <summary>
            /// Leaves DeviceData empty and DeviceName blank.
            /// </summary>
            public PrintModbusTCPServerDevice() { }
            /// <summary>
            /// Reads six columns from the first dimension: slot, module, device address,
            /// description, Modbus address and size. The caller's array is modified by
            /// SetHideTableData before copying. A table with no rows gives an empty DeviceData.
            /// </summary>
            public PrintModbusTCPServerDevice((string, int)[,] table)
            {
                PrintSharedMemory.SetHideTableData(table);

                for (int i = 0; i < table.GetLength(1); i++)
                {
                    // The nested initializers set Text and RowSpan on the TableData objects the
                    // row already owns rather than replacing them.
                    DeviceData.Add(new PrintModbusTCPServerDeviceData()
                    {
                        Slot = { Text = table[0, i].Item1, RowSpan = table[0, i].Item2 },
                        IOModule = { Text = table[1, i].Item1, RowSpan = table[1, i].Item2 },
                        DeviceAddress = { Text = table[2, i].Item1, RowSpan = table[2, i].Item2 },
                        Decription = { Text = table[3, i].Item1, RowSpan = table[3, i].Item2 },
                        ModbusAddress = { Text = table[4, i].Item1, RowSpan = table[4, i].Item2 },
                        Size = { Text = table[5, i].Item1, RowSpan = table[5, i].Item2 },
                    });
                }
            }
            public string DeviceName { get; set; } = string.Empty;
            public List<PrintModbusTCPServerDeviceData> DeviceData { get; set; } = new List<PrintModbusTCPServerDeviceData>();

        }
        /// <summary>
        /// One row of a Modbus table. Every column is a TableData created with the row, so the
        /// constructor's nested initializers always have an object to fill.
        /// </summary>
        public class PrintModbusTCPServerDeviceData
        {
            public PrintModbusTCPServerDeviceData() { }
            public TableData Slot { get; set; } = new TableData();
            public TableData IOModule { get; set; } = new TableData();
            public TableData DeviceAddress { get; set; } = new();
            public TableData Decription { get; set; } = new();
            public TableData ModbusAddress { get; set; } = new();

            public TableData Size { get; set; } = new();

        }
        #endregion


        #region EthernetIP Adapter
        public class PrintEthernetIPAdapterDevice
        {
            public PrintEthernetIPAdapterDevice() { }
            /// <summary>
            /// Uses the same layout as the Modbus constructor, except that column 4 is read into
            /// Offset. It also alters the caller's array in place.
            /// </summary>
            public PrintEthernetIPAdapterDevice((string, int)[,] table)
            {
                PrintSharedMemory.SetHideTableData(table);

                for (int i = 0; i < table.GetLength(1); i++)
                {
                    DeviceData.Add(new PrintEthernetIPAdapterDeviceData()
                    {
                        Slot = { Text = table[0, i].Item1, RowSpan = table[0, i].Item2 },
                        IOModule = { Text = table[1, i].Item1, RowSpan = table[1, i].Item2 },
                        DeviceAddress = { Text = table[2, i].Item1, RowSpan = table[2, i].Item2 },
                        Decription = { Text = table[3, i].Item1, RowSpan = table[3, i].Item2 },
                        Offset = { Text = table[4, i].Item1, RowSpan = table[4, i].Item2 },
                        Size = { Text = table[5, i].Item1, RowSpan = table[5, i].Item2 },
                    });
                }
            }
            public string DeviceName { get; set; } = string.Empty;
            public List<PrintEthernetIPAdapterDeviceData> DeviceData { get; set; } = new List<PrintEthernetIPAdapterDeviceData>();

        }
        /// <summary>
        /// One row of an EtherNet/IP table. Every column starts as its own TableData so the
        /// constructor can fill it in place.
        /// </summary>
        public class PrintEthernetIPAdapterDeviceData
        {
            public PrintEthernetIPAdapterDeviceData() { }
            public TableData Slot { get; set; } = new TableData();
            public TableData IOModule { get; set; } = new TableData();
            public TableData DeviceAddress { get; set; } = new TableData();
            public TableData Decription { get; set; } = new TableData();
            public TableData Offset { get; set; } = new TableData();
            public TableData Size { get; set; } = new TableData();
        }
        #endregion

        #region CCLint IE Field Basic Slave
        public class PrintCCLinkIEFieldBasicSlaveDevice
        {
            public PrintCCLinkIEFieldBasicSlaveDevice() { }
            /// <summary>
            /// Column 4 feeds LinkDeviceAddressNumber. Otherwise the layout, the in-place span
            /// change and the empty result for a table without rows match the other device
            /// constructors.
            /// </summary>
            public PrintCCLinkIEFieldBasicSlaveDevice((string, int)[,] table)
            {
                PrintSharedMemory.SetHideTableData(table);

                for (int i = 0; i < table.GetLength(1); i++)
                {
                    DeviceData.Add(new PrintCCLinkIEFieldBasicSlaveDeviceData()
                    {
                        Slot = { Text = table[0, i].Item1, RowSpan = table[0, i].Item2 },
                        IOModule = { Text = table[1, i].Item1, RowSpan = table[1, i].Item2 },
                        DeviceAddress = { Text = table[2, i].Item1, RowSpan = table[2, i].Item2 },
                        Decription = { Text = table[3, i].Item1, RowSpan = table[3, i].Item2 },
                        LinkDeviceAddressNumber = { Text = table[4, i].Item1, RowSpan = table[4, i].Item2 },
                        Size = { Text = table[5, i].Item1, RowSpan = table[5, i].Item2 },
                    });
                }
            }
            public string DeviceName { get; set; } = string.Empty;
            public List<PrintCCLinkIEFieldBasicSlaveDeviceData> DeviceData { get; set; } = new List<PrintCCLinkIEFieldBasicSlaveDeviceData>();

        }
        /// <summary>
        /// One row of a CC-Link IE Field Basic table. Every column is created with the row, ready
        /// for the constructor's nested initializers.
        /// </summary>
        public class PrintCCLinkIEFieldBasicSlaveDeviceData
        {
            public PrintCCLinkIEFieldBasicSlaveDeviceData() { }
            public TableData Slot { get; set; } = new TableData();
            public TableData IOModule { get; set; } = new TableData();
            public TableData DeviceAddress { get; set; } = new TableData();
            public TableData Decription { get; set; } = new TableData();
            public TableData LinkDeviceAddressNumber { get; set; } = new TableData();
            public TableData Size { get; set; } = new TableData();
        }
        #endregion

        #endregion
    }
}

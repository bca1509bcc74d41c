/*
 * SetHideTableData walks each column and sets to 0 the span of every cell covered by an earlier
 * span, leaving the spanning cell and uncovered cells as they were. Example: ("a", 3) zeroes rows
 * 1 and 2, and row 3 keeps 1.
 */
using SX8RPrinter.Data;
using Xunit;

namespace SX8RPrinter.Tests
{
    public class SharedMemoryTests
    {
        [Fact]
        public void ASpanZeroesTheCellsItCoversInItsColumn()
        {
            // [column, row]: column 0 spans rows 0 to 2, column 1 spans rows 1 and 2.
            var table = new (string, int)[2, 4]
            {
                { ("a", 3), ("", 1), ("", 1), ("d", 1) },
                { ("e", 1), ("f", 2), ("", 1), ("h", 1) },
            };

            PrintSharedMemory.SetHideTableData(table);

            Assert.Equal(new[] { 3, 0, 0, 1 }, new[] { table[0, 0].Item2, table[0, 1].Item2, table[0, 2].Item2, table[0, 3].Item2 });
            Assert.Equal(new[] { 1, 2, 0, 1 }, new[] { table[1, 0].Item2, table[1, 1].Item2, table[1, 2].Item2, table[1, 3].Item2 });
        }
    }
}

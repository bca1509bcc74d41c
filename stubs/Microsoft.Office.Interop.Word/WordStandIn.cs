// Stand-in for Word's interop assembly (Microsoft.Office.Interop.Word). Word is a host program that
// cannot run here, so this holds only what WordPrinter.SaveWordFile calls, kept plain: objects keep
// what is set on them, Documents.Open reads the file, SaveAs writes the opened document's text and
// the header cells' texts to the chosen file; a document has one section and no inline shapes.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdOpenFormat { wdOpenFormatAuto = 0 }

    public enum WdViewType { wdPrintView = 3 }

    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1 }

    public enum WdSeekView { wdSeekMainDocument = 0, wdSeekPrimaryHeader = 1, wdSeekPrimaryFooter = 4 }

    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphRight = 2 }

    public enum WdPageNumberAlignment { wdAlignPageNumberRight = 2 }

    public enum WdInlineShapeType { wdInlineShapeLinkedPicture = 4 }

    public enum WdSaveFormat { wdFormatDocumentDefault = 16 }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }

    public class Application
    {
        public Documents Documents { get; } = new Documents();

        public Window ActiveWindow { get; } = new Window();

        public Selection Selection { get; } = new Selection();

        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument) { }
    }

    public class Documents
    {
        /// <summary>
        /// Reads the file as plain text into Content and ignores every other argument. Word instead
        /// parses the document's format and honours options such as readOnly and visible.
        /// </summary>
        public Document Open(ref object fileName, ref object fileFormat, ref object readOnly, ref object addToRecentFiles,
            ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
            ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible,
            ref object openAndRepair, ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform)
        {
            var document = new Document();
            document.Content.Text = File.ReadAllText((string)fileName);
            return document;
        }
    }

    public class Document
    {
        public Window ActiveWindow { get; } = new Window();

        public Range Content { get; } = new Range();

        public Sections Sections => Content.Sections;

        public Tables Tables { get; } = new Tables();

        public InlineShapes InlineShapes { get; } = new InlineShapes();

        /// <summary>
        /// Ignores start and end and always gives the whole content, whereas Word's range spans
        /// only the given character positions.
        /// </summary>
        public Range Range(ref object start, ref object end) => Content;

        /// <summary>
        /// Writes the table cell texts and then the content as plain text lines, ignoring
        /// fileFormat. Word saves the document in the requested format.
        /// </summary>
        public void SaveAs(ref object fileName, ref object fileFormat, object lockComments, object password,
            object addToRecentFiles, object writePassword, object readOnlyRecommended, object embedTrueTypeFonts,
            object saveNativePictureFormat, object saveFormsData, object saveAsAOCELetter, object encoding,
            object insertLineBreaks, object allowSubstitutions, object lineEnding, object addBiDiMarks)
        {
            var headerTexts = Tables.SelectMany(table => table.Cells).Select(cell => cell.Range.Text);
            File.WriteAllLines((string)fileName, headerTexts.Concat(new[] { Content.Text }));
        }

        public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument) { }
    }

    public class Window
    {
        public View View { get; } = new View();

        public Pane ActivePane { get; } = new Pane();
    }

    public class Pane
    {
        public View View { get; } = new View();
    }

    public class View
    {
        public WdViewType Type { get; set; }

        public WdSeekView SeekView { get; set; }

        public Zoom Zoom { get; } = new Zoom();
    }

    public class Zoom
    {
        public int Percentage { get; set; } = 100;

        public int PageColumns { get; set; } = 1;
    }

    public class Selection
    {
        public InlineShapes InlineShapes { get; } = new InlineShapes();
    }

    public class Range
    {
        public Sections Sections { get; } = new Sections();

        public string Text { get; set; } = string.Empty;

        public Font Font { get; } = new Font();

        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
    }

    public class Font
    {
        public float Size { get; set; }

        public int Bold { get; set; }
    }

    public class ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }
    }

    public class Sections : IEnumerable
    {
        private readonly List<Section> _sections = new List<Section> { new Section() };

        public int Count => _sections.Count;

        /// <summary>1-based, as in Word.</summary>
        public Section this[int index] => _sections[index - 1];

        public IEnumerator GetEnumerator() => _sections.GetEnumerator();
    }

    public class Section
    {
        public HeadersFooters Headers { get; } = new HeadersFooters();

        public HeadersFooters Footers { get; } = new HeadersFooters();
    }

    public class HeadersFooters
    {
        private readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> _items = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();

        public HeaderFooter this[WdHeaderFooterIndex index] =>
            _items.TryGetValue(index, out var item) ? item : _items[index] = new HeaderFooter();
    }

    public class HeaderFooter
    {
        public bool LinkToPrevious { get; set; } = true;

        public Range Range { get; } = new Range();

        public PageNumbers PageNumbers { get; } = new PageNumbers();
    }

    public class PageNumbers
    {
        public bool RestartNumberingAtSection { get; set; }

        public int StartingNumber { get; set; }

        /// <summary>
        /// Adds nothing, whereas Word inserts a page number field into the header or footer.
        /// </summary>
        public void Add(ref object pageNumberAlignment, ref object firstPage) { }
    }

    public class Tables : IEnumerable<Table>
    {
        private readonly List<Table> _tables = new List<Table>();

        public Table Add(Range range, int numRows, int numColumns, ref object defaultTableBehavior, ref object autoFitBehavior)
        {
            var table = new Table(numRows, numColumns);
            _tables.Add(table);
            return table;
        }

        public IEnumerator<Table> GetEnumerator() => _tables.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Table
    {
        private readonly int _columns;

        public Table(int rows, int columns)
        {
            _columns = columns;
            Cells = Enumerable.Range(0, rows * columns).Select(_ => new Cell()).ToList();
        }

        public List<Cell> Cells { get; }

        public Cell Cell(int row, int column) => Cells[(row - 1) * _columns + column - 1];

        public void Select() { }
    }

    public class Cell
    {
        public Range Range { get; } = new Range();
    }

    public class InlineShapes : IEnumerable
    {
        private readonly List<InlineShape> _shapes = new List<InlineShape>();

        public InlineShape AddPicture(string fileName, object linkToFile, object saveWithDocument, object range)
        {
            var shape = new InlineShape { AlternativeText = fileName };
            _shapes.Add(shape);
            return shape;
        }

        public IEnumerator GetEnumerator() => _shapes.GetEnumerator();
    }

    public class InlineShape
    {
        public WdInlineShapeType Type { get; set; }

        public string AlternativeText { get; set; } = string.Empty;

        public void Select() { }

        /// <summary>
        /// Leaves the shape in its collection, whereas Word removes it from the document.
        /// </summary>
        public void Delete() { }
    }
}

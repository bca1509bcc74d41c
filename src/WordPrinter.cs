/*
 * Builds a Word document from up to three optional data sections and saves it where the user
 * chooses. Callers first pass data through the Set methods, which keep it in fields, and then call
 * Export. Export stops window-less WINWORD processes and checks the installed Word version. It
 * serializes each set section to XML, turns it into HTML with an embedded XSLT, joins the results
 * into an embedded page frame and writes the HTML to a per-instance temp folder. SaveWordFile then
 * opens that file in Word through interop, adds a header, page numbers and embedded pictures, and
 * saves it as a document.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using System.Drawing;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using ErrorLogging;
using ResourceManagement;
using CommonInterfaces;
using Microsoft.Office.Interop.Word;
using Drawing = System.Drawing;
using SX8RPrinter.Data;

namespace SX8RPrinter
{
    public class WordPrinter
    {
        /// <summary>
        /// These three fields stay null until their setters run. Export includes only the non-null
        /// ones, always in the order module configuration, basic settings, shared memory.
        /// </summary>
        private PrintBasicSettings? _printBasicSettings;
        private PrintModuleConfiguration? _printModuleConfiguration;
        private PrintSharedMemory? _printSharedMemory;
        /// <summary>
        /// A unique directory per instance; it holds ModuleConfiguration.png and word.html.
        /// </summary>
        private readonly string _tempFolder = string.Empty;

        public WordPrinter()
        {
            // GetTempFileName creates an empty file with a unique name. Deleting that file frees
            // the name so a directory can be created at the same path.
            _tempFolder = Path.GetTempFileName();
            File.Delete(_tempFolder);

            Directory.CreateDirectory(_tempFolder);
        }

        /// <summary>
        /// When the object is finalized, removes the temp folder recursively together with the
        /// image and HTML written into it.
        /// </summary>
        ~WordPrinter()
        {
            Directory.Delete(_tempFolder, true);
        }

        public void Export(string projectName)
        {
            // Ends every running WINWORD process whose main window title is empty before Word is
            // started below.
            foreach (var process in from process in Process.GetProcessesByName("WINWORD")
                                    where process.MainWindowTitle == ""
                                    select process)
            {
                process.Kill();
            }

            // The check shows its own error message, so nothing more is reported here and no file
            // is written.
            if (!CheckWordVersion())
            {
                return;
            }

            string html = string.Empty;
            if (_printModuleConfiguration != null)
            {
                html += ConvertHTML(_printModuleConfiguration, ReadAllText("SX8RPrinter.Data.XSLT.ModuleConfigurationStyle.xslt"));
            }

            if (_printBasicSettings != null)
            {
                // The page-break marker goes only between sections, never before the first. For
                // example, with module configuration and shared memory set and basic settings
                // null, exactly one marker is added.
                if (!string.IsNullOrEmpty(html))
                {
                    html += "<br class='PageNext'/>";
                }
                html += ConvertHTML(_printBasicSettings, ReadAllText("SX8RPrinter.Data.XSLT.BasicSettingsStyle.xslt"));
            }
            if (_printSharedMemory != null)
            {
                if (!string.IsNullOrEmpty(html))
                {
                    html += "<br class='PageNext'/>";
                }
                html += ConvertHTML(_printSharedMemory, ReadAllText("SX8RPrinter.Data.XSLT.SharedMemoryStyle.xslt"));
            }

            string pageFrame = ReadAllText("SX8RPrinter.Data.XSLT.PrintPageFrame.html");
            // The frame must contain "</body>"; otherwise pos is -1 and Insert throws. The section
            // HTML is placed just before that tag.
            int pos = pageFrame.IndexOf("</body>");

            // Skips past the first "?>" so a leading XML declaration in the transformed output is
            // not placed inside the body; with none (no section set) nothing is skipped.
            int start = html.IndexOf("?>");
            start = start < 0 ? 0 : start + 2;
            // For example, if "?>" starts at index 20, start is 22 and count is Length minus 22,
            // so Substring takes the rest of the text after the declaration.
            int count = html.Length - start;
            html = pageFrame.Insert(pos, html.Substring(start, count));

            File.WriteAllText(Path.Combine(_tempFolder, "word.html"), html);

            // The HTML file and any image it refers to stay in the temp folder that SaveWordFile
            // opens from.
            SaveWordFile(Path.Combine(_tempFolder, "word.html"), projectName);
        }

        public void SetBasicSettingsData(IFASForBasicSettings basicSettings)
        {            
            // Each call replaces the previous basic settings.
            _printBasicSettings = new PrintBasicSettings(basicSettings);
        }

        public void SetModuleConfigurationData(IFASforExpansionModule expansionModule, IFC6AExpansionModulesInfo expansionModulesInfo, Image image)
        {
            // The image is saved as PNG under a fixed name, replacing any earlier one, before its
            // path is given to PrintModuleConfiguration.
            string imagePath = Path.Combine(_tempFolder, "ModuleConfiguration.png");
            image.Save(imagePath, Drawing.Imaging.ImageFormat.Png);
            _printModuleConfiguration = new PrintModuleConfiguration(expansionModulesInfo, expansionModule, imagePath);          
        }

        public void SetModbusTCPServerDataOfSharedMemory((string, int)[,] inputRelay, (string, int)[,] inputRegister, (string, int)[,] coilRelay, (string, int)[,] holdRegister)
        {
            // The shared-memory object is created by whichever of the three shared-memory setters
            // runs first. Later calls reuse it, so data for several protocols ends up in one
            // section.
            if(_printSharedMemory == null)
            {
                _printSharedMemory = new PrintSharedMemory();
            }

            _printSharedMemory.SetModbusTCPServer(inputRelay, inputRegister, coilRelay, holdRegister);
        }

        public void SetEthernetIPAdapterDataOfSharedMemory((string, int)[,] inTO, (string, int)[,] outOT)
        {
            if (_printSharedMemory == null)
            {
                _printSharedMemory = new PrintSharedMemory();
            }

            _printSharedMemory.SetEthernetIPAdapter(inTO, outOT);
        }

        public void SetCCLinkIEFieldBasicSlaveDataOfSharedMemory(int occupiedStation, (string, int)[,] rx, (string, int)[,] rwr, (string, int)[,] ry, (string, int)[,] rww)
        {
            if (_printSharedMemory == null)
            {
                _printSharedMemory = new PrintSharedMemory();
            }

            _printSharedMemory.SetCCLinkIEFieldBasicSlave(occupiedStation, rx, rwr, ry, rww);

        }

        /// <summary>
        /// Reads an embedded resource by its full manifest name. An unknown name yields a null
        /// stream, which becomes an ArgumentException carrying that name.
        /// </summary>
        private static string ReadAllText(string resouceFile)
        {
            using StreamReader sr = new(Assembly.GetExecutingAssembly().GetManifestResourceStream(resouceFile) ?? throw new ArgumentException(resouceFile));
            return sr.ReadToEnd();
        }

        /// <summary>
        /// Serializes printData with XmlSerializer for its runtime type, so that type must be
        /// serializable by it. The XML is then run through the given XSLT and the transform's text
        /// output is returned; printData must not be null.
        /// </summary>
        private static string ConvertHTML(object printData, string xslt)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(printData.GetType());
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, printData);
            writer.Close();

            // PreserveWhitespace keeps whitespace in the serialized values available to the
            // stylesheet.
            XmlDocument xmlDoc = new() { PreserveWhitespace = true };
            xmlDoc.LoadXml(writer.ToString());
            XslCompiledTransform xform = new();
            xform.Load(XmlReader.Create(new StringReader(xslt)));

            writer = new StringWriter();
            xform.Transform(xmlDoc.CreateNavigator() ?? throw new XmlException("xmlDoc.CreateNavigator"), null, writer);
            writer.Close();
            return writer.ToString();
        }

        /// <summary>
        /// Returns true only when Word is registered, an instance can be created and its Version
        /// parses to 16 or more. A missing ProgID, an unreadable version or a version below 16
        /// shows ERROR_0. A failed creation or any exception shows the custom box, whose link text
        /// is ERROR_2, and exceptions are also logged.
        /// </summary>
        private static bool CheckWordVersion()
        {
            Type? officeType = null;
            object? wordApp = null;

            try
            {
                officeType = Type.GetTypeFromProgID("Word.Application");
                if (officeType == null)
                {
                    MessageBox.Show(XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_0"), XMLResourceManager.Default.GetMLString("IDS_SX8R_MESSAGEBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Creating the instance starts Word, which is why the finally block asks it to
                // quit.
                wordApp = Activator.CreateInstance(officeType);
                if (wordApp == null)
                {
                    using CustomMessageBox customMessageBox = new(XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_1"), XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_2"), XMLResourceManager.Default.GetMLString("IDS_SX8R_MESSAGEBOX_TITLE"), MessageBoxIcon.Error);
                    customMessageBox.ShowDialog();
                    return false;
                }

                // Version is read late-bound as text and parsed with the invariant culture, so in any
                // locale "16.0" parses to 16 and passes, while "15.0" gives 15 and is refused.
                if (!double.TryParse(wordApp.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, wordApp, null)?.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var version))
                {
                    MessageBox.Show(XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_0"), XMLResourceManager.Default.GetMLString("IDS_SX8R_MESSAGEBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (version < 16)
                {
                    MessageBox.Show(XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_0"), XMLResourceManager.Default.GetMLString("IDS_SX8R_MESSAGEBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception err)
            {
                using CustomMessageBox customMessageBox = new(XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_1"), XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_2"), XMLResourceManager.Default.GetMLString("IDS_SX8R_MESSAGEBOX_TITLE"), MessageBoxIcon.Error);
                customMessageBox.ShowDialog();
                ErrorLogHandler.Instance.AddErrorLog(new ErrorLog(err.Message,
                                                                    err.StackTrace,
                                                                    ErrorType.Error));
                return false;
            }
            finally
            {
                // Runs on success, refusal and exception alike, asking the instance started for
                // the check to quit.
                if (officeType != null && wordApp != null)
                {
                    officeType.InvokeMember("Quit", BindingFlags.InvokeMethod, null, wordApp, new object[] { 0, 0, false });
                }
            }
            return true;
        }

        /// <summary>
        /// Asks for the target path first, suggesting projectName.docx, and returns without
        /// starting Word if the dialog is not confirmed. Errors from SaveAs are reported and logged
        /// inside; any other exception shows the custom box and is logged. The finally block closes
        /// the document without saving and quits this Word instance.
        /// </summary>
        private void SaveWordFile(string htmlFilePath, string projectName)
        {
            Microsoft.Office.Interop.Word.Application? oWord = null;
            Microsoft.Office.Interop.Word.Document? oDoc = null;

            try
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = XMLResourceManager.Default.GetMLString("Save_WORD_DOCUMENT_0");
                sfd.FileName = projectName + ".docx";
                // Disposes the dialog when the block ends, including on the early return.
                using (sfd)
                {
                    if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    // A new Word instance, separate from the one the version check quit.
                    oWord = new Microsoft.Office.Interop.Word.Application();

                    // wdOpenFormatAuto lets Word detect the HTML format. Every other Open argument
                    // is Missing, so Word's defaults apply.
                    object fileFormate = Microsoft.Office.Interop.Word.WdOpenFormat.wdOpenFormatAuto;
                    object fileName = htmlFilePath;
                    object readOnly = Missing.Value;
                    object addToRecentFiles = Missing.Value;
                    object passwordDoc = Missing.Value;
                    object passwordTemplate = Missing.Value;
                    object revert = Missing.Value;
                    object writePasswordDocument = Missing.Value;
                    object writePasswordTemplate = Missing.Value;
                    object format = Missing.Value;
                    object encodingKey = Missing.Value;
                    object visible = Missing.Value;
                    object openAndRepair = Missing.Value;
                    object documentDirection = Missing.Value;
                    object noEncodingDialog = Missing.Value;
                    object xmlTransform = Missing.Value;
                    oDoc = oWord.Documents.Open(ref fileName, ref fileFormate,
                        ref readOnly, ref addToRecentFiles, ref passwordDoc, ref passwordTemplate,
                        ref revert, ref writePasswordDocument, ref writePasswordTemplate,
                        ref format, ref encodingKey, ref visible, ref openAndRepair, ref documentDirection, ref noEncodingDialog, ref xmlTransform);

                    oDoc.ActiveWindow.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdPrintView;
                    oDoc.ActiveWindow.ActivePane.View.Zoom.Percentage = 100;
                    oDoc.ActiveWindow.ActivePane.View.Zoom.PageColumns = 1;

                    object oMissing = System.Reflection.Missing.Value;
                    Microsoft.Office.Interop.Word.Range wordRange = oDoc.Range(ref oMissing, ref oMissing);

                    // Cutting the link to the previous section keeps each section's header and
                    // footer separate. The header table and page numbers added below then change
                    // only the section they are put in.
                    foreach (Section s in wordRange.Sections)
                    {
                        s.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        s.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        s.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font.Size = 10;
                        s.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font.Bold = 0;
                    }

                    oWord.ActiveWindow.View.SeekView = WdSeekView.wdSeekPrimaryHeader;
                    // Sections is 1-based, so Sections[oDoc.Sections.Count] is the last section.
                    Microsoft.Office.Interop.Word.Range headerRange = wordRange.Sections[oDoc.Sections.Count].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;

                    var table = oDoc.Tables.Add(headerRange, 1, 2, ref oMissing, ref oMissing);
                    table.Cell(1, 1).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    table.Cell(1, 1).Range.Text = projectName;

                    table.Cell(1, 2).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphRight;
                    // In a .NET custom format "/" is the current culture's date separator, so the
                    // output does not always use slashes.
                    table.Cell(1, 2).Range.Text = DateTime.Today.ToString("yyyy/MM/dd");
                    table.Select();

                    oWord.ActiveWindow.View.SeekView = WdSeekView.wdSeekPrimaryFooter;
                    object field = WdPageNumberAlignment.wdAlignPageNumberRight;
                    // Passing true for the first-page argument shows the number on the section's
                    // first page too. Numbering restarts at 1, aligned right.
                    object first = true;
                    wordRange.Sections[oDoc.Sections.Count].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.RestartNumberingAtSection = true;
                    wordRange.Sections[oDoc.Sections.Count].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.StartingNumber = 1;
                    wordRange.Sections[oDoc.Sections.Count].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.Add(ref field, ref first);

                    // A linked picture with non-empty alternative text is replaced by a picture
                    // loaded from the path in that text. Select before Delete places the selection
                    // where the new one is inserted. A picture with empty text stays linked.
                    foreach (InlineShape p in oDoc.InlineShapes)
                    {
                        if (p.Type == WdInlineShapeType.wdInlineShapeLinkedPicture)
                        {
                            p.Select();

                            string picName = p.AlternativeText.Trim();
                            if (!string.IsNullOrEmpty(picName))
                            {
                                p.Delete();

                                // Every "?" becomes ".", but only when the first "?" is past index
                                // 0. For example, "img?png" gives "img.png", while "?img" is left
                                // as it is.
                                if (picName.IndexOf("?") > 0)
                                {
                                    picName = picName.Replace("?", ".");
                                }

                                oWord.Selection.InlineShapes.AddPicture(picName, Type.Missing, Type.Missing, Type.Missing);
                            }
                        }
                    }

                    // wdFormatDocumentDefault saves in Word's default format at the path chosen in
                    // the dialog.
                    object wordFormate = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocumentDefault;
                    object fileNameDoc = sfd.FileName;
                    try
                    {
                        oDoc.SaveAs(ref fileNameDoc, ref wordFormate, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing
                            , Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.Message, XMLResourceManager.Default.GetMLString("IDS_SX8R_MESSAGEBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ErrorLogHandler.Instance.AddErrorLog(new ErrorLog(err.Message,
                                                                            err.StackTrace,
                                                                            ErrorType.Error));
                    }
                }

            }
            catch (Exception err)
            {
                using CustomMessageBox customMessageBox = new(XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_1"), XMLResourceManager.Default.GetMLString("SAVE_WORD_DOCUMENT_ERROR_2"), XMLResourceManager.Default.GetMLString("IDS_SX8R_MESSAGEBOX_TITLE"), MessageBoxIcon.Error);
                customMessageBox.ShowDialog();
                ErrorLogHandler.Instance.AddErrorLog(new ErrorLog(err.Message,
                                                                    err.StackTrace,
                                                                    ErrorType.Error));
            }
            finally
            {
                if (oDoc != null)
                {
                    // Changes are not saved here, only by SaveAs above; a save prompt in the hidden
                    // Word would wait for ever.
                    object saveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
                    object missingValue = Missing.Value;
                    oDoc.Close(ref saveChanges, ref missingValue, ref missingValue);
                }

                if (oWord != null)
                {
                    object missingValue = Missing.Value;
                    // The document is closed before this point, so Quit with Missing arguments has
                    // no open document left to ask about.
                    oWord.Quit(ref missingValue, ref missingValue, ref missingValue);
                }
            }
        }
    }
}

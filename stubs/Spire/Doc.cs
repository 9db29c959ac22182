// Stand-in for Spire.Doc (namespace Spire.Doc), which no registry here serves: only the members that
// patientcount calls, written from those callers. It does the real edits of a .docx with the Open XML SDK.
// Saving as PDF is the renderer, which is not rebuilt: see PdfText.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    public enum FileFormat { Docx, PDF }

    public class Document
    {
        WordprocessingDocument word;
        internal W.Body BodyElement => word.MainDocumentPart.Document.Body;

        /// <summary>
        /// The format argument is ignored in this stub, and the stream is always opened as a .docx
        /// package, while Spire.Doc reads the stream in the format it is given.
        /// </summary>
        public void LoadFromStream(Stream stream, FileFormat format)
        {
            // The package keeps editing this copy, not the caller's stream.
            var data = new MemoryStream();
            stream.CopyTo(data);
            word = WordprocessingDocument.Open(data, true);
        }

        public void SaveToStream(Stream stream, FileFormat format)
        {
            // Word wants a paragraph in every cell, merged ones included.
            foreach (var cell in BodyElement.Descendants<W.TableCell>().Where(c => !c.Elements<W.Paragraph>().Any()).ToList())
                cell.AppendChild(new W.Paragraph());
            if (format == FileFormat.PDF)
                PdfText.Write(BodyElement, stream);
            else
                word.Clone(stream).Dispose();
        }

        /// <summary>
        /// Each read gives a new array holding one Section over the whole body, so section breaks
        /// are not seen, unlike Spire.Doc, whose Sections has one entry for each section of the
        /// document.
        /// </summary>
        public Section[] Sections => new[] { new Section(this) };

        IEnumerable<W.Paragraph> Paragraphs()
        {
            var main = word.MainDocumentPart;
            var roots = new OpenXmlElement[] { main.Document.Body }
                .Concat(main.HeaderParts.Select(h => h.Header))
                .Concat(main.FooterParts.Select(f => f.Footer));
            return roots.SelectMany(r => r.Descendants<W.Paragraph>()).ToList();
        }

        // The texts of a paragraph's runs, in order: Word often splits a placeholder over several runs.
        static W.Text[] Texts(W.Paragraph p) => p.Descendants<W.Text>().Where(t => t.Ancestors<W.Paragraph>().First() == p).ToArray();

        static int Find(string text, string find, int start, bool caseSensitive, bool wholeWord)
        {
            var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int i = text.IndexOf(find, start, comparison); i >= 0; i = text.IndexOf(find, i + 1, comparison))
            {
                bool before = i == 0 || !char.IsLetterOrDigit(find[0]) || !char.IsLetterOrDigit(text[i - 1]);
                int end = i + find.Length;
                bool after = end == text.Length || !char.IsLetterOrDigit(find[find.Length - 1]) || !char.IsLetterOrDigit(text[end]);
                if (!wholeWord || (before && after)) return i;
            }
            return -1;
        }

        // Puts `with` in place of the characters [at, at + length) of the joined texts, in the first text they touch.
        static W.Text Splice(W.Text[] texts, int at, int length, string with)
        {
            W.Text first = null;
            int position = 0;
            foreach (var t in texts)
            {
                string s = t.Text;
                int start = position;
                position += s.Length;
                if (position <= at) continue;
                if (start >= at + length) break;
                int from = Math.Max(at, start) - start, to = Math.Min(at + length, position) - start;
                t.Text = s.Substring(0, from) + (first == null ? with : "") + s.Substring(to);
                t.Space = SpaceProcessingModeValues.Preserve;
                first = first ?? t;
            }
            return first;
        }

        public TextSelection FindString(string text, bool caseSensitive, bool wholeWord)
        {
            foreach (var p in Paragraphs())
            {
                var texts = Texts(p);
                string joined = string.Concat(texts.Select(t => t.Text));
                int i = Find(joined, text, 0, caseSensitive, wholeWord);
                if (i >= 0)
                    return new TextSelection(new TextRange(Splice(texts, i, text.Length, joined.Substring(i, text.Length)).Parent));
            }
            return null;
        }

        public int Replace(string matchString, string newValue, bool caseSensitive, bool wholeWord)
        {
            int count = 0;
            foreach (var p in Paragraphs())
            {
                var texts = Texts(p);
                string joined = string.Concat(texts.Select(t => t.Text));
                for (int i = Find(joined, matchString, 0, caseSensitive, wholeWord); i >= 0; i = Find(joined, matchString, i + newValue.Length, caseSensitive, wholeWord))
                {
                    Splice(texts, i, matchString.Length, newValue);
                    joined = joined.Substring(0, i) + newValue + joined.Substring(i + matchString.Length);
                    count++;
                }
            }
            return count;
        }
    }

    public class DocumentObject
    {
        internal readonly OpenXmlElement Element;
        internal DocumentObject(OpenXmlElement element) { Element = element; }
    }

    public class Section
    {
        readonly Document document;
        internal Section(Document document) { this.document = document; }

        // The new table goes at the end of the body, before its section properties.
        public Table AddTable(bool showBorder)
        {
            var table = new Table(showBorder);
            var body = document.BodyElement;
            if (body.LastChild is W.SectionProperties properties) body.InsertBefore(table.Element, properties);
            else body.AppendChild(table.Element);
            return table;
        }
    }

    public class Body
    {
        internal readonly OpenXmlElement Element;
        internal Body(OpenXmlElement element) { Element = element; }
        public DocumentObjectCollection ChildObjects => new DocumentObjectCollection(Element);
    }

    public class DocumentObjectCollection
    {
        readonly OpenXmlElement owner;
        internal DocumentObjectCollection(OpenXmlElement owner) { this.owner = owner; }

        public int IndexOf(DocumentObject entity) => owner.ChildElements.ToList().IndexOf(entity.Element);

        public void Remove(DocumentObject entity)
        {
            if (entity.Element.Parent == owner) entity.Element.Remove();
        }

        // An object that already sits in a document moves here.
        public void Insert(int index, DocumentObject entity)
        {
            if (entity.Element.Parent != null) entity.Element.Remove();
            if (index >= owner.ChildElements.Count) owner.AppendChild(entity.Element);
            else owner.InsertAt(entity.Element, index);
        }
    }

    public class Table : DocumentObject
    {
        W.Table T => (W.Table)Element;

        internal Table(bool showBorder) : base(new W.Table(new W.TableProperties(new W.TableWidth { Width = "0", Type = W.TableWidthUnitValues.Auto }), new W.TableGrid()))
        {
            if (showBorder)
                T.GetFirstChild<W.TableProperties>().TableBorders = new W.TableBorders(
                    new W.TopBorder { Val = W.BorderValues.Single }, new W.LeftBorder { Val = W.BorderValues.Single },
                    new W.BottomBorder { Val = W.BorderValues.Single }, new W.RightBorder { Val = W.BorderValues.Single },
                    new W.InsideHorizontalBorder { Val = W.BorderValues.Single }, new W.InsideVerticalBorder { Val = W.BorderValues.Single });
        }

        public void ResetCells(int rowsNum, int columnsNum)
        {
            T.RemoveAllChildren<W.TableRow>();
            var grid = T.GetFirstChild<W.TableGrid>();
            grid.RemoveAllChildren();
            for (int j = 0; j < columnsNum; j++) grid.AppendChild(new W.GridColumn { Width = "1000" });
            for (int i = 0; i < rowsNum; i++)
            {
                var row = new W.TableRow();
                for (int j = 0; j < columnsNum; j++) row.AppendChild(new W.TableCell(new W.TableCellProperties()));
                T.AppendChild(row);
            }
        }

        public List<TableRow> Rows => T.Elements<W.TableRow>().Select(r => new TableRow(r)).ToList();

        // A merge keeps every cell: the first one starts it, the others continue it.
        public void ApplyVerticalMerge(int columnIndex, int startRowIndex, int endRowIndex)
        {
            for (int i = startRowIndex; i <= endRowIndex; i++)
                Rows[i].Cells[columnIndex].Properties.VerticalMerge = new W.VerticalMerge { Val = i == startRowIndex ? W.MergedCellValues.Restart : W.MergedCellValues.Continue };
        }

        public void ApplyHorizontalMerge(int rowIndex, int startCellIndex, int endCellIndex)
        {
            var cells = Rows[rowIndex].Cells;
            for (int j = startCellIndex; j <= endCellIndex; j++)
                cells[j].Properties.HorizontalMerge = new W.HorizontalMerge { Val = j == startCellIndex ? W.MergedCellValues.Restart : W.MergedCellValues.Continue };
        }
    }

    public class TableRow : DocumentObject
    {
        internal TableRow(W.TableRow row) : base(row) { }

        public List<TableCell> Cells => Element.Elements<W.TableCell>().Select(c => new TableCell(c)).ToList();

        // In points.
        public float Height
        {
            // Set-only in this stub, whereas Spire.Doc's TableRow.Height can also be read back;
            // the value is stored in twentieths of a point and truncated, so 12.5 points gives
            // 250.
            set
            {
                var row = (W.TableRow)Element;
                var properties = row.TableRowProperties ?? (row.TableRowProperties = new W.TableRowProperties());
                properties.RemoveAllChildren<W.TableRowHeight>();
                properties.AppendChild(new W.TableRowHeight { Val = (uint)(value * 20) });
            }
        }
    }

    public class TableCell : DocumentObject
    {
        internal TableCell(W.TableCell cell) : base(cell) { }

        internal W.TableCellProperties Properties => ((W.TableCell)Element).TableCellProperties;

        // In points; the table's grid column follows the cell.
        public float Width
        {
            // Set-only here, unlike Spire.Doc, where the width can also be read; 30 points becomes
            // 600 twips, written both to the cell and to the table's grid column at the cell's
            // position in its row.
            set
            {
                string twips = ((int)(value * 20)).ToString();
                Properties.TableCellWidth = new W.TableCellWidth { Width = twips, Type = W.TableWidthUnitValues.Dxa };
                int index = Element.Parent.Elements<W.TableCell>().ToList().IndexOf((W.TableCell)Element);
                Element.Ancestors<W.Table>().First().GetFirstChild<W.TableGrid>().Elements<W.GridColumn>().ElementAt(index).Width = twips;
            }
        }

        public Paragraph AddParagraph() => new Paragraph(Element.AppendChild(new W.Paragraph()));
    }
}

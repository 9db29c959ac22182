// Stand-in for Spire.Doc's PDF renderer (Document.SaveToStream with FileFormat.PDF), which is not rebuilt:
// it writes the document's text with PDFsharp, each paragraph a line and each table row its cells' text,
// in a TrueType font found on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    static class PdfText
    {
        const double Margin = 40, LineHeight = 14;

        static PdfText()
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new MachineFontResolver();
        }

        /// <summary>
        /// Only the body's top-level paragraphs and the text of its tables reach the page, as plain
        /// 10-point lines in one face; pictures, headers, footers, fonts and bold are dropped,
        /// where Spire.Doc lays out the whole document.
        /// </summary>
        internal static void Write(W.Body body, Stream stream)
        {
            var lines = new List<string>();
            foreach (var element in body.ChildElements)
            {
                if (element is W.Paragraph paragraph) lines.Add(paragraph.InnerText);
                else if (element is W.Table table)
                    foreach (var row in table.Descendants<W.TableRow>())
                        lines.Add(string.Join("  ", row.Elements<W.TableCell>().Select(c => c.InnerText).Where(t => t.Length > 0)));
            }
            var pdf = new PdfDocument();
            var font = new XFont(MachineFontResolver.Face, 10, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.EmbedCompleteFontFile));
            PdfPage page = pdf.AddPage();
            XGraphics graphics = XGraphics.FromPdfPage(page);
            double y = Margin;
            foreach (var line in lines.SelectMany(l => Wrap(graphics, font, l, page.Width.Point - 2 * Margin)))
            {
                if (y > page.Height.Point - Margin)
                {
                    graphics.Dispose();
                    page = pdf.AddPage();
                    graphics = XGraphics.FromPdfPage(page);
                    y = Margin;
                }
                graphics.DrawString(line, font, XBrushes.Black, Margin, y, XStringFormats.TopLeft);
                y += LineHeight;
            }
            graphics.Dispose();
            pdf.Save(stream, false);
        }

        static IEnumerable<string> Wrap(XGraphics graphics, XFont font, string line, double width)
        {
            string current = "";
            foreach (var word in line.Split(' '))
            {
                string next = current.Length == 0 ? word : current + " " + word;
                if (current.Length > 0 && graphics.MeasureString(next, font).Width > width)
                {
                    yield return current;
                    current = word;
                }
                else current = next;
            }
            yield return current;
        }

        class MachineFontResolver : IFontResolver
        {
            internal const string Face = "machine-font";

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo(Face);

            public byte[] GetFont(string faceName)
            {
                var candidates = new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") }
                    .Concat(Directory.Exists("/usr/share/fonts") ? Directory.EnumerateFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories) : Enumerable.Empty<string>());
                return File.ReadAllBytes(candidates.First(File.Exists));
            }
        }
    }
}

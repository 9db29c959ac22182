// Stand-in for Spire.Doc's namespace Spire.Doc.Documents, which no registry here serves: only the members
// that patientcount calls, editing the .docx with the Open XML SDK.
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Fields;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Documents
{
    public class Paragraph : DocumentObject
    {
        internal Paragraph(W.Paragraph paragraph) : base(paragraph) { }

        public Body OwnerTextBody => new Body(Element.Parent);

        public ParagraphFormat Format => new ParagraphFormat((W.Paragraph)Element);

        public TextRange AppendText(string text) =>
            new TextRange(Element.AppendChild(new W.Run(new W.Text(text) { Space = SpaceProcessingModeValues.Preserve })));

        // The picture is stored as PNG in the document and shown inline at its pixel size until Width and Height are set.
        public DocPicture AppendPicture(System.Drawing.Image image)
        {
            var main = Element.Ancestors<W.Document>().First().MainDocumentPart;
            var part = main.AddImagePart(ImagePartType.Png);
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                part.FeedData(stream);
            }
            uint id = (uint)main.Document.Descendants<DW.DocProperties>().Count() + 1;
            long cx = image.Width * 9525L, cy = image.Height * 9525L;
            var inline = new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.EffectExtent { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                new DW.DocProperties { Id = id, Name = "Picture " + id },
                new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                new A.Graphic(new A.GraphicData(
                    new PIC.Picture(
                        new PIC.NonVisualPictureProperties(
                            new PIC.NonVisualDrawingProperties { Id = 0U, Name = "picture" + id + ".png" },
                            new PIC.NonVisualPictureDrawingProperties()),
                        new PIC.BlipFill(new A.Blip { Embed = main.GetIdOfPart(part) }, new A.Stretch(new A.FillRectangle())),
                        new PIC.ShapeProperties(
                            new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = cx, Cy = cy }),
                            new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })))
                { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
            { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U };
            Element.AppendChild(new W.Run(new W.Drawing(inline)));
            return new DocPicture(inline);
        }
    }

    public class ParagraphFormat
    {
        readonly W.Paragraph paragraph;
        internal ParagraphFormat(W.Paragraph paragraph) { this.paragraph = paragraph; }

        W.SpacingBetweenLines Spacing
        {
            get
            {
                var properties = paragraph.ParagraphProperties ?? (paragraph.ParagraphProperties = new W.ParagraphProperties());
                return properties.SpacingBetweenLines ?? (properties.SpacingBetweenLines = new W.SpacingBetweenLines());
            }
        }

        // In points.
        public float BeforeSpacing { set => Spacing.Before = ((int)(value * 20)).ToString(); }
        /// <summary>
        /// Both spacings are set-only in this stub, while Spire.Doc's ParagraphFormat can also read
        /// them; 6.5 points becomes 130 twentieths, truncated to a whole number.
        /// </summary>
        public float AfterSpacing { set => Spacing.After = ((int)(value * 20)).ToString(); }
    }

    public class TextSelection
    {
        readonly TextRange range;
        internal TextSelection(TextRange range) { this.range = range; }

        // FindString has already gathered the found text into one run.
        public TextRange GetAsOneRange() => range;
    }
}

// Stand-in for Spire.Doc's namespace Spire.Doc.Fields, which no registry here serves: only the members that
// patientcount calls, editing the .docx with the Open XML SDK.
using System.Linq;
using DocumentFormat.OpenXml;
using Spire.Doc.Documents;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Fields
{
    public class TextRange : DocumentObject
    {
        internal TextRange(OpenXmlElement run) : base(run) { }

        public Paragraph OwnerParagraph => new Paragraph(Element.Ancestors<W.Paragraph>().First());

        public CharacterFormat CharacterFormat => new CharacterFormat((W.Run)Element);
    }

    public class CharacterFormat
    {
        readonly W.Run run;
        internal CharacterFormat(W.Run run) { this.run = run; }

        W.RunProperties Properties => run.RunProperties ?? (run.RunProperties = new W.RunProperties());

        public string FontName { set => Properties.RunFonts = new W.RunFonts { Ascii = value, HighAnsi = value, ComplexScript = value }; }
        /// <summary>
        /// Bold, FontName and FontSize are set-only in this stub, while Spire.Doc's CharacterFormat
        /// can also read them back.
        /// </summary>
        public bool Bold { set => Properties.Bold = value ? new W.Bold() : null; }
        // In points.
        public float FontSize { set => Properties.FontSize = new W.FontSize { Val = ((int)(value * 2)).ToString() }; }
    }

    public class DocPicture : DocumentObject
    {
        internal DocPicture(DW.Inline inline) : base(inline) { }

        // In points, kept in the drawing's two extents.
        public float Width
        {
            set
            {
                Element.GetFirstChild<DW.Extent>().Cx = (long)(value * 12700);
                Element.Descendants<A.Extents>().First().Cx = (long)(value * 12700);
            }
        }
        public float Height
        {
            set
            {
                Element.GetFirstChild<DW.Extent>().Cy = (long)(value * 12700);
                Element.Descendants<A.Extents>().First().Cy = (long)(value * 12700);
            }
        }
    }
}

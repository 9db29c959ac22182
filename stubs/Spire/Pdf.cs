// Stand-in for Spire.PDF (namespace Spire.Pdf), which no registry here serves: only the members that
// patientcount calls, on PDFsharp. Print stands in for the printer: it writes the PDF to a file in the
// temporary folder and says where on the console.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf.IO;

namespace Spire.Pdf
{
    public class PdfDocument
    {
        // The PDFs whose pages make up this document, in order.
        readonly List<byte[]> sources = new List<byte[]>();

        public PdfDocument() { }

        public PdfDocument(byte[] bytes) { sources.Add(bytes); }

        public void LoadFromBytes(byte[] bytes)
        {
            sources.Clear();
            sources.Add(bytes);
        }

        public void AppendPage(PdfDocument doc) => sources.AddRange(doc.sources);

        public void SaveToStream(Stream stream)
        {
            var output = new PdfSharp.Pdf.PdfDocument();
            foreach (var bytes in sources)
                using (var input = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import))
                    foreach (var page in input.Pages) output.AddPage(page);
            // A PDF holds at least one page: a document with none is saved as a blank page.
            if (output.PageCount == 0) output.AddPage();
            output.Save(stream, false);
        }

        public void Print()
        {
            string path = Path.Combine(Path.GetTempPath(), $"patientcount-{DateTime.Now:yyyyMMdd-HHmmss-fff}.pdf");
            using (var file = File.Create(path)) SaveToStream(file);
            Console.WriteLine("Printed to " + path);
        }
    }
}

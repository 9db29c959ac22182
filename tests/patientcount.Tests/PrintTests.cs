/*
 * Tests the print path. insertBill saves a bill, and ModDocument.donthuoc fills the shipped
 * DonThuoc.docx with report 1's rules. The filled document is saved as DOCX and reopened with the
 * Open XML SDK, which validates it and reads its paragraphs by position. It is then saved as PDF,
 * two copies are joined with Spire.Pdf, and PdfSharp counts the pages. base36 and SoluongDays are
 * checked with worked numbers.
 */
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using patientcount.DataContext;
using PdfSharp.Pdf.IO;
using Xunit;
using SpireDocument = Spire.Doc.Document;

namespace patientcount.Tests
{
    // Saving a prescription and filling, turning into PDF and printing its sheets, as CommandPrint does.
    public class PrintTests
    {
        public PrintTests() => Setup.Connect();

        // The prescription sheet's Word template that the project ships, as WindowSetup loads it into report 1.
        static SpireDocument Template()
        {
            // Each call loads a new document, so one test's filling never reaches another's
            // template.
            var document = new SpireDocument();
            using (var stream = File.OpenRead(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "DonThuoc.docx")))
                document.LoadFromStream(stream, Spire.Doc.FileFormat.Docx);
            return document;
        }

        [Fact]
        public void InsertBillSavesTheLinesUnderOneNewId()
        {
            var bill = new tb_prescription { doctorid = Setup.NewId(), patientcode = 24000101, Medicines = new System.Collections.ObjectModel.ObservableCollection<tb_prescriptiondetal>
                { Setup.Line("Paracetamol", 1, 10), Setup.Line("Amoxicillin", 1, 14), Setup.Line("Vitamin C", 2, 20) } };
            // insertBill returns one row per line, and every row carries the same new
            // prescriptionid.
            var rows = tb_prescription.insertBill(bill).ToList();
            Assert.Equal(3, rows.Count);
            Assert.Single(rows.Select(x => x.prescriptionid).Distinct());

            // Sorting by line id puts the lines back in the order of the bill, which the
            // assertions compare.
            var lines = tb_prescriptiondetal.selectPreDetal(rows[0].prescriptionid).OrderBy(x => x.prescriptiondetalid).ToList();
            Assert.Equal(new[] { "Paracetamol", "Amoxicillin", "Vitamin C" }, lines.Select(x => x.pd_itemname));
            // 10.0 makes the array double[], because pd_itemquatity is compared as double.
            Assert.Equal(new[] { 10.0, 14, 20 }, lines.Select(x => x.pd_itemquatity));
            Assert.Equal(new[] { 1, 1, 2 }, lines.Select(x => x.pd_itemtypeid));
            Assert.All(lines, x => Assert.Equal("Uống, 2 viên/ngày", x.dosage));
            Assert.Equal(bill.Medicines.Select(x => x.pd_itemid), lines.Select(x => x.pd_itemid));
        }

        [Fact]
        public void DonthuocFillsTheTemplateWhichTurnsIntoOnePdf()
        {
            // The patient, age, gender, diagnosis, note and doctor checked below all come from the
            // fixed values in Setup.Save.
            int id = Setup.Save(Setup.NewId(), Setup.Line("Paracetamol", 1), Setup.Line("Amoxicillin", 1), Setup.Line("Vitamin C", 2));
            var document = Resources.ModDocument.donthuoc(Template(), id, tb_report.select(1));

            var docx = new MemoryStream();
            document.SaveToStream(docx, Spire.Doc.FileFormat.Docx);
            // The DOCX bytes are reopened read-only from a copy, so the Open XML SDK sees exactly
            // what Spire wrote.
            using (var word = WordprocessingDocument.Open(new MemoryStream(docx.ToArray()), false))
            {
                Assert.Empty(new OpenXmlValidator().Validate(word));
                var body = word.MainDocumentPart.Document.Body;
                // The second paragraph shows the id encoded by base36 with the same offset and
                // range as in Base36MovesTheIdByTheOffsetAndWrapsBelowMaxRange. The third
                // paragraph has no text and holds one drawing.
                Assert.Equal(new[] { "ĐƠN THUỐC", "Mã đơn thuốc: " + Resources.base36.EncryptToBase36((uint)id, 0x12345678, 2000000000), "",
                    "Họ tên: Lê Văn Cường", "Mã BN: 24000101", "Tuổi: 45   Giới tính: Nam", "Địa chỉ: ", "Chẩn đoán: J06 Viêm đường hô hấp trên" },
                    body.ChildElements.Take(8).Select(p => p.InnerText));
                Assert.Single(body.ChildElements[2].Descendants<Drawing>());
                // The table of the type 1 lines stands where [medicines] was, two rows a line.
                var rows = body.ChildElements[8].Elements<TableRow>().Select(r => r.Elements<TableCell>().Select(c => c.InnerText).ToArray()).ToList();
                // Four rows mean two type 1 lines, Paracetamol and Amoxicillin, at two rows each.
                // Vitamin C, a type 2 line, is left out.
                Assert.Equal(4, rows.Count);
                Assert.Equal(new[] { "1.", "Paracetamol", "10", "viên" }, rows[0]);
                // The second row of a line joins dosage and usermanual, with usermanual in
                // parentheses.
                Assert.Equal("Uống, 2 viên/ngày (Sau ăn)", rows[1][0]);
                Assert.Equal(new[] { "2.", "Amoxicillin" }, rows[2].Take(2));
                Assert.Equal("Lời dặn: Uống nhiều nước", body.ChildElements[9].InnerText);
                Assert.Matches(@"^Ngày: \d\d/\d\d/\d{4} \d\d:\d\d$", body.ChildElements[10].InnerText);
                Assert.Equal("Bác sĩ: BS. Nguyễn Văn An", body.ChildElements[11].InnerText);
            }

            var sheet = new MemoryStream();
            document.SaveToStream(sheet, Spire.Doc.FileFormat.PDF);
            var all = new Spire.Pdf.PdfDocument();
            // The same sheet is appended twice, so the total of two pages also proves that one
            // sheet fits on one page.
            all.AppendPage(new Spire.Pdf.PdfDocument(sheet.ToArray()));
            all.AppendPage(new Spire.Pdf.PdfDocument(sheet.ToArray()));
            var pdf = new MemoryStream();
            all.SaveToStream(pdf);
            Assert.Equal(2, PdfReader.Open(new MemoryStream(pdf.ToArray()), PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void DonthuocIsNullWithoutLinesForTheTable()
        {
            int id = Setup.Save(Setup.NewId(), Setup.Line("Vitamin C", 2));
            // The only line is type 2, so no line is left for the table and donthuoc returns null.
            Assert.Null(Resources.ModDocument.donthuoc(Template(), id, tb_report.select(1)));
        }

        [Fact]
        public void Base36MovesTheIdByTheOffsetAndWrapsBelowMaxRange()
        {
            // 1 + 0x12345678 = 305419897, which is 5·36⁵ + 1·36⁴ + 30·36³ + 7·36² + 18·36 + 1 and
            // gives "51U7I1".
            Assert.Equal("51U7I1", Resources.base36.EncryptToBase36(1, 0x12345678, 2000000000));
            // 1 + 35 = 36, which is "10" in base 36.
            Assert.Equal("10", Resources.base36.EncryptToBase36(1, 35, 2000000000));
            // The sum 2000000005 is 5 past maxRange and wraps to 5.
            Assert.Equal("5", Resources.base36.EncryptToBase36(2000000000 - 0x12345678 + 5, 0x12345678, 2000000000));
        }

        [Fact]
        public void SoluongDaysCountsWholeDays()
        {
            int doctor = Setup.NewId();
            int id = Setup.Save(doctor, Setup.Line("Paracetamol", 1));
            // 3 days 20 hours counts as 3, so part days are dropped, not rounded.
            Setup.Age(id, "3 days 20 hours");
            Assert.Equal(3, tb_prescription.SoluongDays(tb_prescription.selectPre(doctor).Single()));
        }
    }
}

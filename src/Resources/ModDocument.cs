/*
 * Fills a Spire.Doc template for one prescription from the report metadata rp. One header row from
 * rp.reportsql feeds every step. Type-3 details swap a placeholder paragraph for a table built
 * from their own query, type-2 details add a Code128 barcode, and type-1 details put header
 * columns into placeholders. Type-3 runs first because its queries take the header row as
 * parameters, and type-1 later removes columns from that row.
 */
using Dapper;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System.Collections.Generic;
using System.Linq;
using Zen.Barcode;
using patientcount.DataContext;

namespace patientcount.Resources
{
    public class ModDocument
    {
        public static Spire.Doc.Document donthuoc(Spire.Doc.Document document, int prescriptionid, tb_report rp)
        {
            uint initialOffset = 0x12345678;
            uint maxRange = 2000000000;

            uint id = (uint)prescriptionid;
            // The code string from base36.EncryptToBase36 is used once, to fill the
            // [madonthuocquocgia$] placeholder just before returning.
            string code_base36 = base36.EncryptToBase36(id, initialOffset, maxRange);
            // First throws if the query returns no row. Rows from Dapper's non-generic Query
            // implement IDictionary<string, object>, so columns can be read and removed by name.
            var data = dcBanThuoc.connectDB
                .Query(rp.reportsql, new { @id = prescriptionid }).First() as IDictionary<string, object>;
            foreach (var item in rp.reportdetals.Where(x => x.reportdetaltype == 3))
            {
                // The header row is passed as the parameter object, so the detail SQL can refer to
                // header columns by name.
                var data_cts = dcBanThuoc.connectDB
                .Query(item.reportdetasql, data);
                // An empty item list ends the whole method with null, even if earlier placeholders
                // were already replaced by tables in document.
                if (!data_cts.Any()) return null;
                Section section = document.Sections[0];
                // Xác định vị trí sẽ chèn đoạn văn bản
                TextSelection selection = document.FindString(item.textfind, true, true);
                TextRange range = selection.GetAsOneRange();
                Paragraph par = range.OwnerParagraph;
                Body body = par.OwnerTextBody;
                int index = body.ChildObjects.IndexOf(par);

                Table table = section.AddTable(false);
                // Two rows per item and four columns: 3 items give 6 rows, with rows 0-1 for item
                // 1, rows 2-3 for item 2 and rows 4-5 for item 3.
                table.ResetCells(data_cts.Count() * 2, 4);
                var data_item = data_cts.First() as IDictionary<string, object>;
                int[] width = new int[] { 20, 250, 40, 40 };
                for (int i = 0; i < data_cts.Count(); i++)
                {
                    table.ApplyVerticalMerge(3, i * 2, i * 2 + 1);
                    data_item = data_cts.ElementAt(i) as IDictionary<string, object>;
                    //添加数据
                    TableRow FRow = table.Rows[i * 2];
                    FRow.Height = 20;
                    FRow.Cells[0].Width = width[0];
                    Paragraph p_order = FRow.Cells[0].AddParagraph();
                    p_order.Format.BeforeSpacing = 0;
                    p_order.Format.AfterSpacing = 0;
                    TextRange TR1 = p_order.AppendText($"{i + 1}.");
                    TR1.CharacterFormat.FontName = "Times New Roman";
                    TR1.CharacterFormat.Bold = true;
                    TR1.CharacterFormat.FontSize = 11;
                    for (int j = 1; j < 4; j++)
                    {
                        FRow.Cells[j].Width = width[j];
                        Paragraph p_content = FRow.Cells[j].AddParagraph();
                        p_content.Format.BeforeSpacing = 0;
                        p_content.Format.AfterSpacing = 0;
                        // Cells 1 to 3 take the first three columns of the detail row in query
                        // order, so the detail SQL decides what appears in each cell.
                        TextRange TR = p_content.AppendText($"{data_item.ElementAt(j - 1).Value}");
                        TR.CharacterFormat.FontName = "Times New Roman";
                        TR.CharacterFormat.Bold = true;
                        TR.CharacterFormat.FontSize = 11;
                    }
                    //添加数据
                    table.ApplyHorizontalMerge(i * 2 + 1, 0, 2);
                    FRow = table.Rows[i * 2 + 1];
                    FRow.Height = 20;
                    Paragraph p_content_bs = FRow.Cells[0].AddParagraph();
                    p_content_bs.Format.BeforeSpacing = 0;
                    p_content_bs.Format.AfterSpacing = 3;
                    TextRange TR2 = p_content_bs.AppendText($"{data_item.ElementAt(3).Value} ({data_item.ElementAt(4).Value})");
                    TR2.CharacterFormat.FontName = "Times New Roman";
                    TR2.CharacterFormat.FontSize = 11;
                }
                // Xóa đoạn văn bản tìm thấy trong tài liệu
                body.ChildObjects.Remove(par);

                // Chèn bảng tại vị trí của đoạn văn bản đã xóa
                body.ChildObjects.Insert(index, table);
            }
            //Barcode
            foreach (var item in rp.reportdetals.Where(x => x.reportdetaltype == 2))
            {
                Section section = document.Sections[0];
                TextSelection selection = document.FindString(item.textfind, true, true);
                TextRange range = selection.GetAsOneRange();
                Paragraph par = range.OwnerParagraph;
                // The barcode encodes NT followed by the prescription id, for example NT42 for id
                // 42, and is appended to the placeholder's paragraph.
                DocPicture pic = par.AppendPicture(BarcodeDrawFactory.Code128WithChecksum.Draw($"NT{prescriptionid}", 14, 75));
                pic.Width = 150;
                pic.Height = 30;
                document.Replace(item.textfind, "", false, true);
            }
            foreach (var item in rp.reportdetals.Where(x => x.reportdetaltype == 1))
            {
                foreach (var item_keyValue in data)
                {
                    if (item.textreplace == item_keyValue.Key)
                    {
                        if (item_keyValue.Value != null)
                            document.Replace(item.textfind, item_keyValue.Value.ToString(), false, true);
                        else document.Replace(item.textfind, "", false, true);
                        // The used column is removed from data, and break stops the loop at once
                        // because data has just changed. A later type-1 detail that names the same
                        // column then finds no match and leaves its placeholder in the text.
                        data.Remove(item_keyValue);
                        break;
                    }
                }
            }
            document.Replace("[madonthuocquocgia$]", code_base36, false, true);

            return document;
        }
    }
}

/*
 * Tests medicine templates in the database. insertTemplate saves a named template with its lines
 * and returns one row per line. selectTemplate picks the templates an account may use by looking
 * at medicinetemplateusers and the enable flag. Random account ids keep one run's templates from
 * matching another's.
 */
using System.Collections.ObjectModel;
using System.Linq;
using patientcount.DataContext;
using Xunit;

namespace patientcount.Tests
{
    // Saving the lines as a template and listing the templates an account may use.
    public class TemplateTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test reconnects first.
        /// </summary>
        public TemplateTests() => Setup.Connect();

        /// <summary>
        /// Builds a one-line template for the given users and returns the id from its first row.
        /// Every row shares that id.
        /// </summary>
        static int Insert(string name, int[] users) => tb_medicinetemplate.insertTemplate(new tb_medicinetemplate
        {
            medicinetemplatename = name, medicinetemplateusers = users,
            MeditempDetal = new ObservableCollection<tb_medicinetemplatedetal>
            {
                new tb_medicinetemplatedetal { itemcode = "PARA500", itemname = "Paracetamol", itemquantity = 10, itemunit = "viên", itemlieudung = "Uống, 2 viên/ngày", itemhdsd = "Sau ăn", mt_itemtypeid = 1 }
            }
        }).First().medicinetemplateid;

        [Fact]
        public void InsertTemplateSavesItsLinesUnderOneNewId()
        {
            var template = new tb_medicinetemplate
            {
                medicinetemplatename = "Cảm cúm", medicinetemplateusers = new[] { Setup.NewId() },
                MeditempDetal = new ObservableCollection<tb_medicinetemplatedetal>
                {
                    new tb_medicinetemplatedetal { itemcode = "PARA500", itemname = "Paracetamol", itemquantity = 10, itemunit = "viên", itemlieudung = "Uống, 2 viên/ngày", itemhdsd = "Sau ăn", itemuse = "Uống", mt_itemtypeid = 1 },
                    new tb_medicinetemplatedetal { itemcode = "VITC", itemname = "Vitamin C", itemquantity = 20, itemunit = "viên", itemlieudung = "Uống, 1 viên/ngày", itemhdsd = "Buổi sáng", itemuse = "Uống", mt_itemtypeid = 2 },
                }
            };
            var rows = tb_medicinetemplate.insertTemplate(template).ToList();
            Assert.Equal(2, rows.Count);
            // Two lines give two rows but only one medicinetemplateid.
            Assert.Single(rows.Select(x => x.medicinetemplateid).Distinct());

            // Sorting by line id puts the lines back in the order they were inserted, which the
            // arrays below assume.
            var lines = tb_medicinetemplatedetal.selectTemplateDetal(rows[0].medicinetemplateid).OrderBy(x => x.medicinetemplatedetalid).ToList();
            Assert.Equal(new[] { "PARA500", "VITC" }, lines.Select(x => x.itemcode));
            // 10.0 makes the array double[], matching itemquantity.
            Assert.Equal(new[] { 10.0, 20 }, lines.Select(x => x.itemquantity));
            Assert.Equal(new[] { "Sau ăn", "Buổi sáng" }, lines.Select(x => x.itemhdsd));
            Assert.Equal(new[] { 1, 2 }, lines.Select(x => x.mt_itemtypeid));
        }

        [Fact]
        public void SelectTemplateListsTheAccountsAndSharedEnabledTemplatesOnly()
        {
            int account = Setup.NewId(), other = Setup.NewId();
            // The account is second in mine, so a match anywhere in the array counts. Both a null
            // array and an empty one make a template open to every account.
            int mine = Insert("Của tôi", new[] { other, account }), shared = Insert("Dùng chung", null), empty = Insert("Không ai", new int[0]);
            // others lists only the other account, and disabled is shared until the update below
            // turns it off.
            int others = Insert("Của người khác", new[] { other }), disabled = Insert("Đã tắt", null);
            // Only the enable flag is changed, so disabled differs from shared in that flag alone.
            Setup.Sql("UPDATE tb_medicinetemplate SET medicinetemplateenable = false WHERE medicinetemplateid = @disabled", new { disabled });
            var ids = tb_medicinetemplate.selectTemplate(account).Select(x => x.medicinetemplateid).ToList();
            Assert.Contains(mine, ids);
            Assert.Contains(shared, ids);
            Assert.Contains(empty, ids);
            Assert.DoesNotContain(others, ids);
            Assert.DoesNotContain(disabled, ids);
        }
    }
}

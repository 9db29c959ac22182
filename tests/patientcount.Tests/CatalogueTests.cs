/*
 * Tests the medicine catalogue and shortcut loaders against the shared database, plus tb_item's
 * in-memory matching. Database tests insert rows whose codes or values carry a fresh GUID, so
 * earlier runs' rows can't match, then check which of them the loaders keep.
 */
using System;
using System.Linq;
using patientcount.DataContext;
using Xunit;

namespace patientcount.Tests
{
    // What the main window loads and searches: the medicine catalogue and the shortcuts.
    public class CatalogueTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test reconnects before it touches
        /// the database.
        /// </summary>
        public CatalogueTests() => Setup.Connect();

        [Fact]
        public void GetItemsLoadsOnlyShownItems()
        {
            // The test never deletes its rows, so a GUID-based prefix keeps them apart from rows
            // left by earlier runs.
            string code = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Both rows have the same name and the same prefix and differ only in itemshow, so the
            // assertions test that flag alone.
            Setup.Sql("INSERT INTO tb_item (itemcode, itemname, itemshow) VALUES (@shown, 'Paracetamol', true), (@hidden, 'Paracetamol', false)",
                new { shown = code + "A", hidden = code + "B" });
            var codes = tb_item.getItems().Select(x => x.itemcode).ToList();
            Assert.Contains(code + "A", codes);
            Assert.DoesNotContain(code + "B", codes);
        }

        [Fact]
        public void FilterMatchesCodeNameOrPropertiesWhateverTheCaseAndAccents()
        {
            var item = new tb_item { itemcode = "PARA500", itemname = "Hạ sốt Efferalgan", itemproperties = "Paracetamol 500mg" };
            // "para5" is a lower-case part of the code, so matching ignores case and accepts
            // substrings.
            Assert.True(item.filter("para5"));
            // Without diacritics, "ha sot" still matches "Hạ sốt", so accents are ignored as well
            // as case.
            Assert.True(item.filter("ha sot"));
            Assert.True(item.filter("HẠ SỐT"));
            Assert.True(item.filter("cetamol"));
            Assert.False(item.filter("ibuprofen"));
        }

        [Fact]
        public void EnterMatchesTheWholeCodeOrTheItemId()
        {
            var item = new tb_item { itemid = Guid.NewGuid(), itemcode = "PARA500" };
            Assert.True(item.enter("para500"));
            Assert.True(item.enter(item.itemid.ToString().ToUpper()));
            // "para50" is only a prefix of the code and is rejected, so enter wants the whole code
            // or the whole id, in any case.
            Assert.False(item.enter("para50"));
        }

        [Fact]
        public void SelectShortcutLoadsOnlyEnabledShortcuts()
        {
            string value = Guid.NewGuid().ToString();
            // Both rows share one GUID and differ only in shortcutenable; the on/off suffixes tell
            // them apart.
            Setup.Sql("INSERT INTO tb_shortcut (shortcutcode, shortcutvalue, shortcuttype, shortcutenable) VALUES ('s', @on, 1, true), ('s', @off, 1, false)",
                new { on = value + "on", off = value + "off" });
            var values = tb_shortcut.selectShortcut().Select(x => x.shortcutvalue).ToList();
            Assert.Contains(value + "on", values);
            Assert.DoesNotContain(value + "off", values);
        }
    }
}

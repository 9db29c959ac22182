/*
 * Tests saved prescriptions made with Setup.Save, which stores a bill with fixed patient data for
 * a given doctor. Setup.Age then moves a bill's date back, so the time rules of selectPre and
 * selectPreDetal can be checked. Random doctor ids keep each test's prescriptions apart from all
 * others in the database.
 */
using System.Linq;
using patientcount.DataContext;
using Xunit;

namespace patientcount.Tests
{
    // The doctor's saved prescriptions: listing, their lines, the search and the delete.
    public class PrescriptionTests
    {
        public PrescriptionTests() => Setup.Connect();

        [Fact]
        public void SelectPreListsRecentOnesAndOlderOnesWithAType1Line()
        {
            int doctor = Setup.NewId();
            // recent is saved first, so it has the smaller id, yet the expected order puts it
            // after oldWithType1.
            int recent = Setup.Save(doctor, Setup.Line("Vitamin C", 2));
            int oldWithType1 = Setup.Save(doctor, Setup.Line("Paracetamol", 1), Setup.Line("Vitamin C", 2));
            int oldWithout = Setup.Save(doctor, Setup.Line("Vitamin C", 2));
            int anotherDoctors = Setup.Save(Setup.NewId(), Setup.Line("Paracetamol", 1));
            // After eight days, only a prescription with a type 1 line is still listed, so
            // oldWithout drops out.
            Setup.Age(oldWithType1, "8 days");
            Setup.Age(oldWithout, "8 days");
            Assert.Equal(new[] { oldWithType1, recent }, tb_prescription.selectPre(doctor).Select(x => x.prescriptionid));
            // With no doctor id, selectPre also lists other doctors' prescriptions.
            Assert.Contains(anotherDoctors, tb_prescription.selectPre().Select(x => x.prescriptionid));
        }

        [Fact]
        public void SelectPreDetalGivesEveryEnabledLineOnTheFirstDayThenType1Only()
        {
            int id = Setup.Save(Setup.NewId(), Setup.Line("Paracetamol", 1), Setup.Line("Vitamin C", 2), Setup.Line("Amoxicillin", 1));
            // Amoxicillin is a type 1 line, yet once disabled it is gone even on the first day.
            Setup.Sql("UPDATE tb_prescriptiondetal SET pd_enable = false WHERE prescriptionid = @id AND pd_itemname = 'Amoxicillin'", new { id });
            Assert.Equal(new[] { "Paracetamol", "Vitamin C" }, tb_prescriptiondetal.selectPreDetal(id).Select(x => x.pd_itemname).OrderBy(x => x));
            // 30 hours is past one day, so only the enabled type 1 line, Paracetamol, is left.
            Setup.Age(id, "30 hours");
            Assert.Equal(new[] { "Paracetamol" }, tb_prescriptiondetal.selectPreDetal(id).Select(x => x.pd_itemname));
        }

        [Fact]
        public void FilterMatchesNtIdPatientCodeOrPartOfTheName()
        {
            var pre = new tb_prescription { prescriptionid = 125, patientcode = 24000101, patientname = "Lê Văn Cường" };
            Assert.True(pre.filter("NT125"));
            // The "NT" prefix and the id are matched with case and surrounding spaces ignored.
            Assert.True(pre.filter(" nt125 "));
            Assert.True(pre.filter("24000101"));
            // "van cuong" spans two words of the name and has no accents, so it is matched as one
            // accent-free substring.
            Assert.True(pre.filter("van cuong"));
            Assert.True(pre.filter("CƯỜNG"));
            Assert.False(pre.filter("NT126"));
            Assert.False(pre.filter("24000102"));
            Assert.False(pre.filter("Dung"));
        }

        [Fact]
        public void DeletePreRemovesThePrescriptionAndItsLines()
        {
            int doctor = Setup.NewId();
            int id = Setup.Save(doctor, Setup.Line("Paracetamol", 1));
            Assert.True(tb_prescription.deletePre(new tb_prescription { prescriptionid = id }));
            Assert.Empty(tb_prescription.selectPre(doctor));
            // An empty selectPre shows only that the prescription row is gone, so its lines are
            // counted directly.
            Assert.Equal(0, Dapper.SqlMapper.ExecuteScalar<int>(dcBanThuoc.connectDB, "SELECT count(*) FROM tb_prescriptiondetal WHERE prescriptionid = @id", new { id }));
        }
    }
}

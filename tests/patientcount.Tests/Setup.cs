/*
 * Helpers shared by every test class. Connect points the program's static connection at the
 * database named by PATIENTCOUNT_DB, or at a local default. Line, Save, Age and Sql build and
 * change rows through that connection, so Connect must run first. Parallel runs are turned off so
 * that no two tests use it at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using patientcount.DataContext;
using Xunit;

// The program shares one static connection.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace patientcount.Tests
{
    static class Setup
    {
        public static readonly string ApiHost = Environment.GetEnvironmentVariable("PATIENTCOUNT_APIHOST") ?? "127.0.0.1:5115";

        /// <summary>
        /// One Random serves all tests, which is fine only because tests don't run in parallel.
        /// </summary>
        static readonly Random random = new Random();

        // A doctor or account id that no other test run uses.
        public static int NewId() => random.Next(1000000, int.MaxValue);

        public static void Connect()
        {
            // The new instance is not kept; the tests rely on its constructor setting the static
            // dcBanThuoc.connectDB, which Sql and the table classes use.
            new dcBanThuoc(Environment.GetEnvironmentVariable("PATIENTCOUNT_DB") ?? "Host=127.0.0.1;Port=5432;Database=patientcount;Username=postgres");
        }

        /// <summary>
        /// Each line gets a new GUID item id and the code "C-" plus its name. The default quantity
        /// of 10 is what the print test expects to see on the sheet.
        /// </summary>
        public static tb_prescriptiondetal Line(string name, int type, double quantity = 10) => new tb_prescriptiondetal
        {
            pd_itemid = Guid.NewGuid(), pd_itemcode = "C-" + name, pd_itemname = name, pd_itemquatity = quantity,
            pd_itemunit = "viên", pd_itemuse = "Uống", dosage = "Uống, 2 viên/ngày", usermanual = "Sau ăn", pd_itemtypeid = type
        };

        // Saves a prescription as CommandPrint does and returns its new id.
        public static int Save(int doctorid, params tb_prescriptiondetal[] lines)
        {
            // These fixed doctor and patient values are the ones PrintTests expects to read back
            // from the filled sheet.
            var bill = new tb_prescription
            {
                doctorid = doctorid, doctorname = "BS. Nguyễn Văn An", patientcode = 24000101, patientname = "Lê Văn Cường",
                patientage = "45", patientgender = "Nam", patientdiagnose = "J06 Viêm đường hô hấp trên", doctornote = "Uống nhiều nước",
                Medicines = new ObservableCollection<tb_prescriptiondetal>(lines)
            };
            // All returned rows share the new id, so the first one is enough; with no lines, First
            // throws.
            return tb_prescription.insertBill(bill).First().prescriptionid;
        }

        // Moves a saved prescription's date back by the interval, for example "8 days".
        public static void Age(int id, string interval) =>
            Sql("UPDATE tb_prescription SET prescriptiondate = now() - @interval::interval WHERE prescriptionid = @id", new { id, interval });

        /// <summary>
        /// Age passes the interval as text and casts it in SQL, so PostgreSQL forms such as "3 days
        /// 20 hours" work.
        /// </summary>
        public static void Sql(string sql, object param = null) => Dapper.SqlMapper.Execute(dcBanThuoc.connectDB, sql, param);
    }
}

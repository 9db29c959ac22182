/*
 * Tests tb_report against the database. NewReport adds a report of a fresh random type with two
 * rules. getAll must find the seeded reports, update must store only the template bytes, and
 * select must load the rules or return null.
 */
using System;
using System.Linq;
using patientcount.DataContext;
using Xunit;

namespace patientcount.Tests
{
    // The stored reports that WindowSetup lists and whose Word template it replaces.
    public class ReportTests
    {
        public ReportTests() => Setup.Connect();

        // A report of a type of its own, with two rules.
        static int NewReport()
        {
            int type = Setup.NewId();
            // The CTE inserts the report and passes its new reportid to both rule rows in one
            // statement; rule [b] has a NULL replacement.
            Setup.Sql(@"WITH r AS (INSERT INTO tb_report (reportname, reporttype, reportsql) VALUES ('Thử', @type, 'SELECT 1') RETURNING reportid)
                        INSERT INTO tb_reportdetal (reportid, reportdetaltype, textfind, textreplace) SELECT reportid, 1, '[a]', 'a' FROM r UNION ALL SELECT reportid, 2, '[b]', NULL FROM r", new { type });
            return type;
        }

        [Fact]
        public void GetAllListsTheSeededReports()
        {
            var reports = tb_report.getAll().ToList();
            // These two reports are not inserted by any test, so they must already be in the
            // database.
            Assert.Contains(reports, r => r.reporttype == 1 && r.reportname == "Đơn thuốc");
            Assert.Contains(reports, r => r.reporttype == 2 && r.reportname == "Đơn tư vấn");
        }

        [Fact]
        public void UpdateWritesTheTemplateOnly()
        {
            int type = NewReport();
            var report = tb_report.select(type);
            report.reportvalue = new byte[] { 80, 75, 3, 4 };
            report.reportname = "Đổi tên";
            // The name is changed too, so the reread shows that update writes reportvalue and
            // leaves reportname alone.
            Assert.True(tb_report.update(report));
            var saved = tb_report.select(type);
            Assert.Equal(new byte[] { 80, 75, 3, 4 }, saved.reportvalue);
            Assert.Equal("Thử", saved.reportname);
        }

        [Fact]
        public void SelectLoadsTheRulesAndIsNullForAnUnknownType()
        {
            var report = tb_report.select(NewReport());
            Assert.Equal(new[] { "[a]", "[b]" }, report.reportdetals.Select(x => x.textfind).OrderBy(x => x));
            Assert.All(report.reportdetals, x => Assert.Equal(report.reportid, x.reportid));
            // NewId is always positive, so its negative is a type that no report from these tests
            // has.
            Assert.Null(tb_report.select(-Setup.NewId()));
        }
    }
}

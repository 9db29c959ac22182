using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using patientcount.Dialog;
using patientcount.Resources;
using Xunit;

namespace patientcount.Tests
{
    // Api115 against the hospital-service stand-in, with the URLs that the windows build.
    public class ServiceTests
    {
        static readonly string host = Setup.ApiHost;

        /// <summary>
        /// The user name is URL-escaped, and the password goes as upper-case hex SHA-256, which the
        /// service compares without regard to case.
        /// </summary>
        static List<tb_user> Login(string user, string password) => JsonSerializer.Deserialize<List<tb_user>>(
            Api115.Gethtml($"http://{host}/duoc/login?username={System.Uri.EscapeDataString(user)}&password={tb_user.sha256(password).ToUpper()}"));

        [Fact]
        public void SignInGivesTheUserOnlyForTheRightPassword()
        {
            var user = Login("bs01", "123456").Single();
            Assert.Equal(11, user.nhanvienid);
            Assert.Equal("bs01", user.nhanviencode);
            // A wrong password gives an empty list, not an error.
            Assert.Empty(Login("bs01", "654321"));
            // The two passwords differ only in a tone mark, so sha256 must hash the text with its
            // accents.
            Assert.NotEqual(tb_user.sha256("mật123"), tb_user.sha256("mặt123"));
        }

        [Fact]
        public void RoomsComeWithTheirTypes()
        {
            Assert.True(Api115.query($"http://{host}/deparment/rooms", out IEnumerable<deproom> rooms));
            Assert.Contains(rooms, r => r.roomid == 102 && r.dm_roomtypeid == 2 && r.roomname.Length > 0 && r.departmentname.Length > 0);
            // Rooms of type 4 appear at least twice.
            Assert.True(rooms.Count(r => r.dm_roomtypeid == 4) >= 2);
        }

        [Fact]
        public void ARoomListsItsPatients()
        {
            Assert.True(Api115.query($"http://{host}/duoc/dsbnroom?room=102", out List<dsbnroom> list));
            // The ids are sorted before the comparison, so the order the service returns doesn't
            // matter.
            Assert.Equal(new[] { 1000101, 1000102, 1000201 }, list.Select(x => x.patientrecordid).OrderBy(x => x));
            Assert.Contains(list, x => x.patientcode == "24000102" && x.patientname == "Phạm Thị Dung" && x.birthdayyear == 1994 && x.sttroom == 2);
        }

        [Fact]
        public void RecordsComeByIdByPatientCodeAndByLastOfRoom()
        {
            Assert.True(Api115.query($"http://{host}/mr/patiid?prid=1000102", out List<patientrecord> byId));
            var record = byId.Single();
            Assert.Equal("24000102", record.patientcode);
            Assert.Equal(2, record.dm_gioitinhid);
            Assert.Equal(52, record.cannang);
            // The doctor's advice keeps its line breaks through deserialization.
            Assert.Contains("\n", record.loidanbacsi);

            Assert.True(Api115.query($"http://{host}/mr/paticode?prcode=24000101", out List<patientrecord> byCode));
            // The service sorts a patient's records by descending patientrecordid, so the newest
            // diagnosis comes first.
            Assert.Equal(new[] { "J20 Viêm phế quản cấp", "J06 Viêm đường hô hấp trên" }, byCode.Select(x => x.chandoan));

            // lastroom answers with one object, not a list, so it is read into a single
            // patientrecord.
            Assert.True(Api115.query($"http://{host}/mr/lastroom?roomid=102", out patientrecord last));
            Assert.Equal("J20 Viêm phế quản cấp", last.chandoan);
        }

        [Fact]
        public void QueryIsFalseWhenNothingAnswers()
        {
            // Nothing listens on port 1: Gethtml returns an empty string instead of throwing, and
            // query returns false with a null out value.
            Assert.Equal("", Api115.Gethtml("http://127.0.0.1:1/deparment/rooms"));
            Assert.False(Api115.query("http://127.0.0.1:1/deparment/rooms", out IEnumerable<deproom> rooms));
            Assert.Null(rooms);
        }
    }
}

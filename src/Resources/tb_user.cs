/*
 * Holds one user's account fields as settable properties and offers a static SHA-256 helper that
 * turns text into a hex string.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace patientcount.Resources
{
    public class tb_user
    {
        public int nhanvienid { get; set; }
        public string nhanviencode { get; set; }
        public string hovaten { get; set; }
        public string cmnd_number { get; set; }
        public string nhanviencode_byt { get; set; }
        public int departmentid { get; set; }
        public string nhanvienname { get; set; }
        public string departmentname { get; set; }
        public string nhanvienpassword_sha256 { get; set; }
        public string listphongchucnang { get; set; }
        public string nhanvienphone { get; set; }
        /// <summary>
        /// Returns lowercase hex SHA-256, always 64 characters, of the input encoded as UTF-8, so
        /// accented Vietnamese strings keep their letters.
        /// </summary>
        public static string sha256(string text)
        {
            // A new hasher is created on each call, so concurrent calls share no state;
            // ComputeHash returns 32 bytes.
            var crypt = new SHA256Managed();
            string hash = String.Empty;
            byte[] crypto = crypt.ComputeHash(Encoding.UTF8.GetBytes(text));
            foreach (byte theByte in crypto)
            {
                // Format x2 pads each byte to two digits, so 0x0A adds "0a" rather than "a", and
                // every byte keeps a fixed width.
                hash += theByte.ToString("x2");
            }
            return hash;
        }
    }
}

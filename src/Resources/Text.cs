/*
 * String helpers for matching Vietnamese text without regard to accents or case, and for checking
 * numeric input.
 */
using System.Text.RegularExpressions;

namespace patientcount.Resources
{
    public class Text
    {
        //Danh sách bảng mã
        private static readonly string[] VietnameseSigns = new string[]
        {
         "aeouidy",
         "áàạảãâấầậẩẫăắằặẳẵÁÀẠẢÃÂẤẦẬẨẪĂẮẰẶẲẴ",
         "éèẹẻẽêếềệểễÉÈẸẺẼÊẾỀỆỂỄ",
         "óòọỏõôốồộổỗơớờợởỡÓÒỌỎÕÔỐỒỘỔỖƠỚỜỢỞỠ",
         "úùụủũưứừựửữÚÙỤỦŨƯỨỪỰỬỮ",
         "íìịỉĩÍÌỊỈĨ",
         "đĐ",
         "ýỳỵỷỹÝỲỴỶỸ"
        };
        static Regex _regexNumber = new Regex("[^0-9.]+");

        //Xóa các dấu trong tiếng việt
        public static string RemoveSign4VietnameseString(string str)
        {
            // Row i of VietnameseSigns, counting from 1, maps each of its letters to character i-1
            // of row 0, and both cases come out lowercase: "Đà" becomes "da".
            for (int i = 1; i < VietnameseSigns.Length; i++)
            {
                for (int j = 0; j < VietnameseSigns[i].Length; j++)
                    str = str.Replace(VietnameseSigns[i][j], VietnameseSigns[0][i - 1]);
            }
            return str;
        }

        public static bool contans(string text1, string text2, bool start = false)
        {
            if (string.IsNullOrWhiteSpace(text1))
            {
                return false;
            }
            else
            {
                // Both strings are lowercased and stripped of accents before comparing. start
                // chooses a prefix test instead of a substring test, and a blank text1 always
                // gives false.
                text1 = RemoveSign4VietnameseString(text1.ToLower());
                text2 = RemoveSign4VietnameseString(text2.ToLower());
                if (!start)
                {
                    if (text1.IndexOf(text2) > -1) return true;
                }
                else
                {
                    if (text1.StartsWith(text2)) return true;
                }
                return false;
            }

        }
        public static bool IsNumberAllowed(string text)
        {
            // True when the text holds only digits and dots, such as "12.5"; dots are not counted,
            // so "1.2.3" also passes.
            return !_regexNumber.IsMatch(text);
        }
    }
}

namespace patientcount.Resources
{
    public class base36
    {
        const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// The id moved by initialOffset and kept below maxRange, written in base 36 (0-9, then
        /// A-Z). For example, id 1 with offset 35 gives "10".
        /// </summary>
        public static string EncryptToBase36(uint id, uint initialOffset, uint maxRange)
        {
            ulong value = ((ulong)id + initialOffset) % maxRange;
            string code = "";
            do
            {
                code = Digits[(int)(value % 36)] + code;
                value /= 36;
            }
            while (value > 0);
            return code;
        }
    }
}

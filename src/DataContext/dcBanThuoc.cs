/*
 * Keeps one static PostgreSQL connection, shared by every caller and replaced each time an
 * instance is constructed, and runs Dapper queries and commands through it. query passes results
 * straight back, while Execute swallows failures and may retry before reporting false.
 */
using Dapper;
using Npgsql;
using patientcount.Resources;
using System.Collections.Generic;
using System.Data;

namespace patientcount.DataContext
{
    public class dcBanThuoc
    {
        static NpgsqlConnection _ConnectDB;
        public static NpgsqlConnection connectDB
        {
            get
            {
                return _ConnectDB;
            }
            set
            {
                _ConnectDB = value;
            }
        }
        /// <summary>
        /// Creating an instance replaces the static connection used by all callers, so the most
        /// recently supplied connection string applies everywhere.
        /// </summary>
        public dcBanThuoc(string connectString)
        {
            connectDB = new NpgsqlConnection(connectString);
        }
        /// <summary>
        /// Always returns true when Dapper returns; any exception from Dapper propagates to the
        /// caller instead of turning into false.
        /// </summary>
        public static bool query<T>(string sqlquerry, out IEnumerable<T> dataReturn, object data = null)
        {
            if (data == null)
            {
                dataReturn = connectDB.Query<T>(sqlquerry);
            }
            else
            {
                dataReturn = connectDB.Query<T>(sqlquerry, data);
            }

            return true;
        }
        /// <summary>
        /// Each failure is swallowed. Another attempt follows only while the connection's State is
        /// not Open, for at most 20 attempts in all, after which it returns false. If the
        /// connection reports Open after a failed attempt, the loop stops after that single try.
        /// </summary>
        public static bool Execute(string sql, object data = null)
        {
          
            var numberOfTriesToAttemptToEstablishConnection = 0;
            do
            {
                try
                {
                    if (data == null)
                    {
                        connectDB.Execute(sql);
                    }
                    else
                    {
                        connectDB.Execute(sql, data);
                    }
                    return true;
                }
                catch
                {

                }
                numberOfTriesToAttemptToEstablishConnection++;
                if (numberOfTriesToAttemptToEstablishConnection == 20) break;
            }
            while (connectDB.State != ConnectionState.Open);
            return false;
        }
    }
}

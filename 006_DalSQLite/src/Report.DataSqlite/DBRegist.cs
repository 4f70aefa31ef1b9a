/*
 * Registers three custom SQLite collations, Number, Length and PinYin, with System.Data.SQLite so
 * that SQL can name them in COLLATE clauses. DoRegist performs the registration once: the lock and
 * the Instence marker make repeated or concurrent calls do nothing, and IsRegistered reports
 * whether registration has completed.
 */
using Pro.Common;
using System;
using System.Data.SQLite;
using System.Text;

namespace Report.DataSqlite
{
    public class DBRegist
    {
        private static Object Instence = null;
        private static object Instencelock = MyTools.NewGuid();
        private static bool isRegistered;
        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        DBRegist()
        {
        }
        public static bool IsRegistered
        {
            get
            {
                return isRegistered;
            }
        }
        public static void DoRegist()
        {
            lock (Instencelock)
            {
                // Instence is set last, after the three registrations and the isRegistered flag,
                // so any later call finds it set and returns without registering again.
                if (Instence == null)
                {
                    SQLiteFunction.RegisterFunction(typeof(SQLiteCollation_PinYin));
                    SQLiteFunction.RegisterFunction(typeof(SQLiteCollation_Length));
                    SQLiteFunction.RegisterFunction(typeof(SQLiteCollation_Number));
                    isRegistered = true;
                    Instence = new Object();
                }
            }
        }

        /// <summary>
        /// sqlite 比较大小
        /// </summary>
        [SQLiteFunction(Name = "Number", FuncType = FunctionType.Collation)]
        private class SQLiteCollation_Number : SQLiteFunction
        {
            public override int Compare(string x, string y)
            {
                long byte1;
                // Text that does not parse as a long counts as 0, so "abc" equals "0", while "10"
                // sorts after "9", unlike plain text order.
                if (!long.TryParse(x, out byte1))
                {
                    byte1 = 0;
                }
                long byte2;
                if (!long.TryParse(y, out byte2))
                {
                    byte2 = 0;
                }


                if (byte1 == byte2)
                {
                    return 0;
                }
                if (byte1 > byte2)
                {
                    return 1;
                }
                return -1;


            }
        }
        /// <summary>
        /// sqlite 自定义排序名称
        /// </summary>
        [SQLiteFunction(Name = "Length", FuncType = FunctionType.Collation)]
        private class SQLiteCollation_Length : SQLiteFunction
        {
            public override int Compare(string x, string y)
            {
                // Orders by byte count under Encoding.Default rather than by content, so strings
                // of equal byte length compare as equal. With one byte per letter, "ab" against
                // "abc" gives 2 against 3 and returns -1.
                int byte1 = Encoding.Default.GetByteCount(x);
                int byte2 = Encoding.Default.GetByteCount(y);
                if (byte1 == byte2)
                {
                    return 0;
                }
                if (byte1 > byte2)
                {
                    return 1;
                }
                return -1;

            }
        }
        /// <summary>
        /// sqlite 自定义排序名称
        /// </summary>
        [SQLiteFunction(Name = "PinYin", FuncType = FunctionType.Collation)]
        private class SQLiteCollation_PinYin : SQLiteFunction
        {
            public override int Compare(string x, string y)
            {
                // Case-insensitive comparison under the current thread culture, so the resulting
                // order depends on that culture's rules.
                return String.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    }
}

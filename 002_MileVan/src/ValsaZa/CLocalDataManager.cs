/*
 * Wraps one SQLite connection to localdata.db in the application's base directory. Connect must
 * run first, because ExecSQLState and QueryRecord both use the connection it opens. Statements
 * report success as a bool, and queries return each row's columns as strings.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace ValsaZa
{
    /// <summary>
    /// 本地数据库：程序目录下的SQLite文件
    /// </summary>
    public class CLocalDataManager
    {
        private SQLiteConnection mConnection = null;

        /// <summary>
        /// 连接本机数据库（数据库为本机文件，不需要服务）
        /// </summary>
        public bool Connect(string strHost)
        {
            // The strHost argument is ignored, and a failed Open throws instead of returning
            // false, so true is the only value returned.
            mConnection = new SQLiteConnection("Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "localdata.db");
            mConnection.Open();
            return true;
        }

        /// <summary>
        /// 执行一条语句，返回是否执行成功
        /// </summary>
        public bool ExecSQLState(string strSQL)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(strSQL, mConnection))
                    cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged at Debug level with the statement text and are reported to the
                // caller only through the false result.
                CGlobalVar.log.Debug("SQL执行失败:" + strSQL + " " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 查询记录，每行一个DAQUnit，按列顺序存放字符串值
        /// </summary>
        public List<DAQUnit> QueryRecord(string strSQL)
        {
            List<DAQUnit> lstUnit = new List<DAQUnit>();
            using (SQLiteCommand cmd = new SQLiteCommand(strSQL, mConnection))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    DAQUnit unit = new DAQUnit();
                    unit.lstColumnIndex = new List<string>();
                    for (int i = 0; i < reader.FieldCount; i++)
                        unit.lstColumnIndex.Add(reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i)));
                    lstUnit.Add(unit);
                }
            }
            return lstUnit;
        }
    }
}

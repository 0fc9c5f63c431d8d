using System;
using System.IO;
using ValsaZa;
using Xunit;

namespace MileVan.Tests
{
    public class LocalDataTests
    {
        [Fact]
        public void HistoryTableIsDroppedCreatedAndTakesTheProtocolInsert()
        {
            CLocalDataManager db = new CLocalDataManager();
            db.Connect("127.0.0.1");
            string productID = "5122-TESTMAC-01";

            // as loadDataTask: drop (the table may not exist yet), then create
            db.ExecSQLState(string.Format("DROP TABLE [{0}-hdtable]", productID));
            Assert.True(db.ExecSQLState(CLocalDBhelper.GetHDataCreateSQL("5122", productID)));

            IProductProtocol protocol = CGlobalVar.GetProtocolTypeFromGaugeCode("5122");
            byte[] payload = new byte[20];
            payload[1] = 0x02; payload[2] = 0x8F;   // MTemp 65.5
            byte[] record = ProtocolTests.Record("5122", payload);
            protocol.GetRealDataSQLFromData(record, record.Length, productID);
            string insert = ProtocolTests.Call(protocol, "GetInsertHistorySQLFromData", record, record.Length, productID);
            Assert.True(db.ExecSQLState(insert));

            var rows = db.QueryRecord(string.Format("SELECT SampTime, MTemp FROM [{0}-hdtable]", productID));
            Assert.Single(rows);
            Assert.Equal(new[] { "2024-05-06 07:08:09", "65.5" }, rows[0].lstColumnIndex);
        }

        [Fact]
        public void FailedStatementAnswersFalseWithoutThrowing()
        {
            CLocalDataManager db = new CLocalDataManager();
            db.Connect("127.0.0.1");
            Assert.False(db.ExecSQLState("DROP TABLE [no-such-hdtable]"));
        }

        [Fact]
        public void LanguageSettingIsWrittenAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                IniFileClass.IniFile ini = new IniFileClass.IniFile(Path.Combine(dir, "lang.ini"));
                Assert.Equal("", ini.IniReadValue("LANG", "Type"));
                ini.IniWriteValue("LANG", "Type", "1");
                ini.IniWriteValue("LANG", "Type", "0");
                Assert.Equal("0", ini.IniReadValue("LANG", "Type"));
                Assert.Equal("", ini.IniReadValue("LANG", "Other"));
                Assert.Equal("", ini.IniReadValue("OTHER", "Type"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}

using MileVan.Model;
using ValsaZa;
using Xunit;

namespace MileVan.Tests
{
    public class LogTests
    {
        [Fact]
        public void P4611LogRecordDecodesTimeAndEvent()
        {
            // a 14-byte log record as LoadLogWindow takes it: one payload byte, the event code at [11]
            byte[] record = ProtocolTests.Record("4611", 9);
            object log = CGlobalVar.GetProtocolTypeFromGaugeCode("4611").GetLogDataFromFile(record, record.Length, "4611-MAC-01");
            LogDataModel model = Assert.IsType<LogDataModel>(log);
            Assert.Equal("2024-05-06 07:08:09", model.recordTime);
            Assert.Equal("开启运行", model.content);

            // a code outside the table after it does not keep the earlier text
            foreach (string code in new[] { "4611", "5130" })
            {
                IProductProtocol protocol = CGlobalVar.GetProtocolTypeFromGaugeCode(code);
                record = code == "4611" ? ProtocolTests.Record(code, 9) : ProtocolTests.Record(code, 0, 9);
                protocol.GetLogDataFromFile(record, record.Length, code + "-MAC-01");
                record = code == "4611" ? ProtocolTests.Record(code, 99) : ProtocolTests.Record(code, 0, 99);
                Assert.Equal("", Assert.IsType<LogDataModel>(protocol.GetLogDataFromFile(record, record.Length, code + "-MAC-01")).content);
            }
        }

        [Fact]
        public void LogRecordOfWrongLengthOrOtherDeviceAnswersEmpty()
        {
            byte[] record = ProtocolTests.Record("4611", 9, 0);
            Assert.Equal("", CGlobalVar.GetProtocolTypeFromGaugeCode("4611").GetLogDataFromFile(record, record.Length, "4611-MAC-01"));
            record = ProtocolTests.Record("0256", 9);
            Assert.Equal("", CGlobalVar.GetProtocolTypeFromGaugeCode("0256").GetLogDataFromFile(record, record.Length, "0256-MAC-01"));
        }
    }
}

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

/*
 * Decodes two kinds of 5130 frames: a 27-byte status frame into a kept P5130DataModel and a
 * 15-byte log record into a kept LogDataModel. Both start with a big-endian seconds count at bytes
 * 2 to 5, turned into a "yyyy-MM-dd HH:mm:ss" string counted from 1970-01-01 00:00:00. Both read
 * their payload from byte 11 on as big-endian signed 16-bit words. Each decoder overwrites and
 * returns its own field, so the two models are independent, but each one is shared by every call
 * of its method. A frame of any other length yields an empty string instead of a model.
 */
using System;
using System.Data.SqlClient;
using ValsaZa;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    /// <summary>
    /// IProductProtocol implementation for the 5130 device, with both a status decoder and a
    /// log-record decoder.
    /// </summary>
    class P5130ProductProtocol : IProductProtocol
    {

        /// <summary>
        /// Filled only by GetRealDataSQLFromData; each accepted status frame overwrites it, and the
        /// same reference is returned.
        /// </summary>
        private P5130DataModel mDataModel = new P5130DataModel();
        /// <summary>
        /// Filled only by GetLogDataFromFile and reused the same way: a new record replaces both
        /// its time and content.
        /// </summary>
        private LogDataModel logDataModel = new LogDataModel();
        /// <summary>
        /// Starts false and is read only by GetInsertHistorySQLFromData as an early-exit check.
        /// </summary>
        private bool bInitDataFinished = false;

        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            throw new NotImplementedException();
        }

        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            throw new NotImplementedException();
        }

        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            throw new NotImplementedException();
        }

        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            if (!bInitDataFinished)
                return strSQL;
            return strSQL;
        }

        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns an empty string unless iLen is exactly 27; otherwise returns the shared model as
        /// object. data must hold at least 25 bytes, because the last word read sits at indexes 23
        /// and 24; bytes 25 and 26 are not read.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            if (iLen != 27)
                return "";
            short dataVales = 0;
            int iDecVal = 11;

            // Bytes 2 to 5 form a big-endian unsigned 32-bit count, with byte 2 as the most
            // significant.
            ulong ilongData0 = data[5];
            ulong ilongData1 = data[4];
            ulong ilongData2 = data[3];
            ulong ilongData3 = data[2];
            ulong ulDateVal = ilongData0 + (ilongData1 << 8) + (ilongData2 << 16) + (ilongData3 << 24);
            // Seconds are added to 1970-01-01 00:00:00 with no zone shift: bytes 00 00 0E 10 give
            // 3600, which becomes "1970-01-01 01:00:00".
            DateTime dt = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(ulDateVal);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "5130";

            // The word at indexes 11 and 12 only picks the temperature-unit label: 0 gives Celsius
            // and any other value gives Fahrenheit. The numbers below are not converted.
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            if (dataVales == 0)
                mDataModel.wdUnit = "℃";
            else
                mDataModel.wdUnit = "℉";

            // Scale factors are fixed here: temperatures use 10, so readings gain one decimal, and
            // the sd values use 1, so they stay raw integers. The divide-by-100 branches below run
            // only when these fields hold other values.
            mDataModel.wdBits = 10;
            mDataModel.sdBits = 1;
            //温度
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // With wdBits at 10, the middle branch runs: raw 0x01 0x2C (300) gives "30.0", and
            // 0xFF 0x9C (-100) gives "-10.0" because the word is cast to a signed short.
            if (mDataModel.wdBits == 1)
                mDataModel.wdPV = dataVales.ToString();
            else if (mDataModel.wdBits == 10)
                mDataModel.wdPV = ((double)dataVales * 1.0 / 10).ToString("#0.0");
            else
                mDataModel.wdPV = ((double)dataVales * 1.0 / 100).ToString("#0.00");

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // The setpoint at indexes 15 and 16 uses the same scaling as the reading just before
            // it.
            if (mDataModel.wdBits == 1)
                mDataModel.wdSV = dataVales.ToString();
            else if (mDataModel.wdBits == 10)
                mDataModel.wdSV = ((double)dataVales * 1.0 / 10).ToString("#0.0");
            else
                mDataModel.wdSV = ((double)dataVales * 1.0 / 100).ToString("#0.00");

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // sdBits is 1, so the raw word at indexes 17 and 18 is kept: 0x00 0x64 gives "100".
            if (mDataModel.sdBits == 1)
                mDataModel.sdPV = dataVales.ToString();
            else if (mDataModel.sdBits == 10)
                mDataModel.sdPV = ((double)dataVales * 1.0 / 10).ToString("#0.0");
            else
                mDataModel.sdPV = ((double)dataVales * 1.0 / 100).ToString("#0.00");

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // The sd setpoint at indexes 19 and 20 is likewise kept unscaled.
            if (mDataModel.sdBits == 1)
                mDataModel.sdSV = dataVales.ToString();
            else if (mDataModel.sdBits == 10)
                mDataModel.sdSV = ((double)dataVales * 1.0 / 10).ToString("#0.0");
            else
                mDataModel.sdSV = ((double)dataVales * 1.0 / 100).ToString("#0.00");

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            // rts comes from the word at indexes 21 and 22 and is stored as signed decimal text.
            iDecVal += 2;
            //已运行步数
            mDataModel.rts = dataVales.ToString();

            // The word at indexes 23 and 24 is stored as signed text, so 0xFFFF would show as "-1"
            // and not 65535.
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //报警状态
            mDataModel.bjstatus = dataVales.ToString();

            // Returns the shared field itself, not a copy.
            return mDataModel;
        }

        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSectionParameterProctocol(byte iStation, byte sAddr0, byte sAddr1, short varnum, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSpeedSettingProtocol(byte iStationID, short speedVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetStateCtrlProtocol(byte iStationID, byte funCode, byte Addr0, byte Addr1, byte StateNum, byte flag, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSubSectionTempProtocol(byte iStationID, int SectionNum, short tempVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSubSectionTimeProtocol(byte iStationID, int SectionNum, short timeVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTempSettingProtocol(byte iStationID, short tempVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, int iTimeType, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTotalCircleProtocol(byte iStationID, short totalCircleVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTotalSectionProtocol(byte iStationID, short totalSectionVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public string GetUpdateConfigSQL(string ProductID)
        {
            throw new NotImplementedException();
        }

        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            throw new NotImplementedException();
        }

        public bool IsUpdateConfig()
        {
            throw new NotImplementedException();
        }

        public string WriteConfigData(string result, string productID)
        {
            throw new NotImplementedException();
        }

        public string WriteRealData(string result, string productID)
        {
            throw new NotImplementedException();
        }

        public string WriteStateData(string result, string productID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns an empty string unless iLen is exactly 15; otherwise fills and returns the
        /// shared logDataModel. Only bytes 2 to 5 and 11 to 12 are read, so data needs at least 13
        /// bytes; ProductID is not used.
        /// </summary>
        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            if (iLen != 15)
                return "";
            short dataVales = 0;
            int iDecVal = 11;

            // The record time uses the same big-endian 32-bit seconds layout at bytes 2 to 5 as
            // the status frame.
            ulong ilongData0 = data[5];
            ulong ilongData1 = data[4];
            ulong ilongData2 = data[3];
            ulong ilongData3 = data[2];
            ulong ulDateVal = ilongData0 + (ilongData1 << 8) + (ilongData2 << 16) + (ilongData3 << 24);
            DateTime dt = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(ulDateVal);
            // recordTime is set before the event code is checked, so it is refreshed even when the
            // code turns out to be unknown.
            logDataModel.recordTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
           
            // The event code is read from bytes 11 and 12 with the high byte first, so 0x00 0x10
            // is 16.
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // Each of the codes 0 to 42 maps to one fixed label through a chain of equality tests.
            // A negative code or one above 42 sets content to an empty string rather than keeping
            // the previous label.
            if (dataVales == 0)
                logDataModel.content = "设备关机";
            else if (dataVales == 1)
                logDataModel.content = "设备开机";
            else if (dataVales == 2)
                logDataModel.content = "刪除历史数据";
            else if (dataVales == 3)
                logDataModel.content = "删除操作日志";
            else if (dataVales == 4)
                logDataModel.content = "导出历史数据";
            else if (dataVales == 5)
                logDataModel.content = "导出操作日志";
            else if (dataVales == 6)
                logDataModel.content = "温度设定值改变";
            else if (dataVales == 7)
                logDataModel.content = "管理员登录";
            else if (dataVales == 8)
                logDataModel.content = "试验员1登录";
            else if (dataVales == 9)
                logDataModel.content = "试验员2登录";
            else if (dataVales == 10)
                logDataModel.content = "操作员1登录";
            else if (dataVales == 11)
                logDataModel.content = "操作员2登录";
            else if (dataVales == 12)
                logDataModel.content = "操作员3登录";
            else if (dataVales == 13)
                logDataModel.content = "操作员4登录";
            else if (dataVales == 14)
                logDataModel.content = "设备门打开";
            else if (dataVales == 15)
                logDataModel.content = "运行开启";
            else if (dataVales == 16)
                logDataModel.content = "主温溢出";
            else if (dataVales == 17)
                logDataModel.content = "门温溢出";
            else if (dataVales == 18)
                logDataModel.content = "主温上偏差报警";
            else if (dataVales == 19)
                logDataModel.content = "主温下偏差报警";
            else if (dataVales == 20)
                logDataModel.content = "主温低温保护报警";
            else if (dataVales == 21)
                logDataModel.content = "主温高温保护报警";
            else if (dataVales == 22)
                logDataModel.content = "开门超时报警";
            else if (dataVales == 23)
                logDataModel.content = "门温上偏差报警";
            else if (dataVales == 24)
                logDataModel.content = "功率模块故障";
            else if (dataVales == 25)
                logDataModel.content = "管理员登录退出";
            else if (dataVales == 26)
                logDataModel.content = "试验员1登录退出";
            else if (dataVales == 27)
                logDataModel.content = "试验员2登录退出";
            else if (dataVales == 28)
                logDataModel.content = "操作员1登录退出";
            else if (dataVales == 29)
                logDataModel.content = "操作员2登录退出";
            else if (dataVales == 30)
                logDataModel.content = "操作员3登录退出";
            else if (dataVales == 31)
                logDataModel.content = "操作员4登录退出";
            else if (dataVales == 32)
                logDataModel.content = "门关闭";
            else if (dataVales == 33)
                logDataModel.content = "运行停止";
            else if (dataVales == 34)
                logDataModel.content = "主温溢出恢复";
            else if (dataVales == 35)
                logDataModel.content = "门温溢出恢复";
            else if (dataVales == 36)
                logDataModel.content = "主温上偏差恢复";
            else if (dataVales == 37)
                logDataModel.content = "主温下偏差恢复";
            else if (dataVales == 38)
                logDataModel.content = "主温低温保护恢复";
            else if (dataVales == 39)
                logDataModel.content = "主温高温保护恢复";
            else if (dataVales == 40)
                logDataModel.content = "开门超时恢复";
            else if (dataVales == 41)
                logDataModel.content = "门温上偏差恢复";
            else if (dataVales == 42)
                logDataModel.content = "功率模块恢复";
            else
                logDataModel.content = "";

            // Returns the shared log model; the next accepted record overwrites both of its
            // fields.
            return logDataModel;
        }

    }
}

/*
 * Decodes a 32-byte status frame from a 5129 device into the single P5129DataModel this class
 * keeps and returns it from GetRealDataSQLFromData. Bytes 2 to 5 hold a big-endian seconds count
 * from 1970-01-01 00:00:00. From byte 11, a moving index walks single-byte flags and counters and
 * big-endian signed 16-bit values in a fixed order. Unit flags pick label strings, temperatures
 * are divided by 10, and three section bytes are joined into one crsn string.
 */
using System;
using System.Data.SqlClient;
using ValsaZa;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    /// <summary>
    /// IProductProtocol implementation for the 5129 device; only the real-data decoder reads frame
    /// bytes.
    /// </summary>
    class P5129ProductProtocol : IProductProtocol
    {

        /// <summary>
        /// Shared across calls: every accepted frame overwrites this model, and the same reference
        /// is handed back each time.
        /// </summary>
        private P5129DataModel mDataModel = new P5129DataModel();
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
        /// Returns an empty string unless iLen is exactly 32; otherwise returns the shared model as
        /// object. data is not length-checked, so it must hold at least 30 bytes since the last
        /// read is index 29; bytes 30 and 31 are not read.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            if (iLen != 32)
                return "";
            short dataVales = 0;
            int iDecVal = 11;

            // Bytes 2 to 5 are combined big-endian, with byte 2 as the most significant, into an
            // unsigned 32-bit seconds count.
            ulong ilongData0 = data[5];
            ulong ilongData1 = data[4];
            ulong ilongData2 = data[3];
            ulong ilongData3 = data[2];
            ulong ulDateVal = ilongData0 + (ilongData1 << 8) + (ilongData2 << 16) + (ilongData3 << 24);
            // No time-zone shift is applied: a count of 86400 gives "1970-01-02 00:00:00".
            DateTime dt = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(ulDateVal);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "5129";

            // A single byte widens to short without sign extension, so these fields range from 0
            // to 255; bjstatus comes from byte 11.
            dataVales = data[iDecVal];
            iDecVal += 1;
            mDataModel.bjstatus = dataVales.ToString();

            // Byte 12 picks the speed-unit label for sdPV and sdSV: 0 gives "RPM" and any other
            // value gives "Hz".
            dataVales = data[iDecVal];
            iDecVal += 1;
            if (dataVales == 0)
                mDataModel.sdUnit = "RPM";
            else
                mDataModel.sdUnit = "Hz";
            
            //控制方式  0转速 1频率
            dataVales = data[iDecVal];
            // Byte 13 picks the time-unit label for tmPV and tmSV: 0 gives "s" and any other value
            // gives "min".
            iDecVal += 1;
            if (dataVales == 0)
                mDataModel.tmUnit = "s";
            else
                mDataModel.tmUnit = "min";

            // Indexes 14 and 15 are read high byte first; sdPV keeps the raw integer, so 0x05 0xDC
            // gives "1500".
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //转速 频率当前值
            mDataModel.sdPV = dataVales.ToString();

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //转速 频率设置值
            mDataModel.sdSV = dataVales.ToString();

            // Temperature is in tenths: 0x00 0xFA is 250 and shows as "25.0". A high byte of 0x80
            // or more makes the short negative, so 0xFF 0x9C shows as "-10.0".
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //温度值
            mDataModel.wdPV = ((double)dataVales*1.0/10).ToString("#0.0");

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //温度设定值
            mDataModel.wdSV = ((double)dataVales * 1.0 / 10).ToString("#0.0");

            // Time values at indexes 22-23 and 24-25 stay unscaled integers.
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            mDataModel.tmPV = dataVales.ToString();

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            mDataModel.tmSV = dataVales.ToString();

            //已经切换的段
            dataVales = data[iDecVal];
            // Indexes 26, 27 and 28 are read as single bytes into crsn, rssn and resn in that
            // order.
            iDecVal += 1;
            mDataModel.crsn = dataVales.ToString();

            dataVales = data[iDecVal];
            iDecVal += 1;
            mDataModel.rssn = dataVales.ToString();

            dataVales = data[iDecVal];
            iDecVal += 1;
            mDataModel.resn = dataVales.ToString();

            // Overwrites crsn with a combined string, so it must run after all three bytes are
            // read: values 3, 1 and 5 give "3/(1-5)".
            mDataModel.crsn = mDataModel.crsn + "/(" + mDataModel.rssn + "-" + mDataModel.resn + ")";

            // Byte 29 is the last field read, and rts holds its decimal text.
            dataVales = data[iDecVal];
            iDecVal += 1;
            mDataModel.rts = dataVales.ToString();

            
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
        /// Returns an empty string for any input; this class decodes no log records.
        /// </summary>
        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }

    }
}

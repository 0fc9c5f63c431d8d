/*
 * Decodes a 30-byte status frame from a 4866 device into the single P4866DataModel this class
 * keeps, which GetRealDataSQLFromData overwrites and returns for every frame it accepts. Bytes 2
 * to 5 hold a big-endian seconds count, read as time since 1970-01-01 00:00:00. From byte 11 on, a
 * moving index walks a fixed sequence of big-endian signed 16-bit values and single bytes.
 * Temperatures and the yl values are scaled by 10 into one-decimal strings, while times and state
 * bytes stay raw integers.
 */
using System;
using System.Data.SqlClient;
using ValsaZa;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    /// <summary>
    /// IProductProtocol implementation for the 4866 device; only the real-data decoder reads frame
    /// bytes.
    /// </summary>
    class P4866ProductProtocol : IProductProtocol
    {

        /// <summary>
        /// One model is reused by every call. Each accepted frame overwrites its fields and the
        /// same reference is returned, so a caller that keeps an earlier result sees it change on
        /// the next decode.
        /// </summary>
        private P4866DataModel mDataModel = new P4866DataModel();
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
        /// Returns an empty string unless iLen is exactly 30; otherwise returns the filled model,
        /// so callers get an object and must tell the two apart. Only iLen is checked, not
        /// data.Length, so data must hold at least 28 bytes because the last read is index 27.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            if (iLen != 30)
                return "";
            short dataVales = 0;
            int iDecVal = 11;

            // Bytes 2 to 5 form a big-endian unsigned 32-bit count with byte 2 most significant.
            // Bytes 0, 1 and 6 to 10 are not read.
            ulong ilongData0 = data[5];
            ulong ilongData1 = data[4];
            ulong ilongData2 = data[3];
            ulong ilongData3 = data[2];
            ulong ulDateVal = ilongData0 + (ilongData1 << 8) + (ilongData2 << 16) + (ilongData3 << 24);
            // Adds the count as seconds to 1970-01-01 00:00:00 with no time-zone change: bytes 00
            // 00 0E 10 give 3600, which becomes "1970-01-01 01:00:00".
            DateTime dt = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(ulDateVal);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "4866";

            // Each 16-bit field is read high byte first and cast to short, so raw values of 0x8000
            // and up become negative. For example, 0x01 0x2C is 300 and becomes "30.0", while 0xFF
            // 0x9C is -100 and becomes "-10.0"; the current culture decides the decimal separator.
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //主室工作温度
            mDataModel.wd1PV = ((double)dataVales * 1.0 / 10).ToString("#0.0");

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //副室工作温度
            mDataModel.wd2PV = ((double)dataVales * 1.0 / 10).ToString("#0.0");

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //温度设定值  SetTemperatureVar
            mDataModel.wdSV = ((double)dataVales * 1.0 / 10).ToString("#0.0");

            // ylBits is fixed at 10 just before use, so the division branch below runs: raw 250
            // yields "25.0".
            mDataModel.ylBits = 10;
            //盐浓度
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            if (mDataModel.ylBits == 1)
                mDataModel.ylPV = dataVales.ToString();
            else
                mDataModel.ylPV = ((double)dataVales * 1.0 / mDataModel.ylBits).ToString("#0.0");

            // Set again before the setpoint so it is scaled with the same divisor of 10 as the
            // reading above.
            mDataModel.ylBits = 10;
            //盐浓度设定值
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            if (mDataModel.ylBits == 1)
                mDataModel.ylSV = dataVales.ToString();
            else
                mDataModel.ylSV = ((double)dataVales * 1.0 / mDataModel.ylBits).ToString("#0.0");

            // A single-byte flag at index 21 chooses the time-unit label: 0 picks minutes and any
            // other value picks hours. The label describes tmPV and tmSV, which follow.
            byte byTm = data[iDecVal];
            iDecVal += 1;
            if (byTm == 0)
                mDataModel.tmUnit = "分钟";
            else
                mDataModel.tmUnit = "小时";

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // Time values at indexes 22-23 and 24-25 are stored as raw integers with no scaling.
            mDataModel.tmPV = dataVales.ToString();

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            mDataModel.tmSV = dataVales.ToString();
            //0--霧化       1--结束停止  2--待机
            byTm = data[iDecVal];
            iDecVal += 1;
            // rts and ccn come from single bytes at indexes 26 and 27 and are stored as decimal
            // text from 0 to 255. The index ends at 28, so bytes 28 and 29 of the 30 are not read.
            mDataModel.rts = byTm.ToString();

            //运行标志
            dataVales = data[iDecVal];
            iDecVal += 1;
            mDataModel.ccn = dataVales.ToString();


            // Returns the shared field itself, not a fresh model.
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

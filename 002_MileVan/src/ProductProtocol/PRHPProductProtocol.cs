/*
 * Decodes one device type's 26-byte real-time frames into a retained PRHPDataModel.
 * GetRealDataSQLFromData checks the length, builds the timestamp from bytes 2–5, then walks a mix
 * of one-byte and two-byte fields from offset 11, filling some model fields with constants instead
 * of frame data. A flag records that a decode succeeded, and GetInsertHistorySQLFromData checks
 * that flag. Most other interface members throw NotImplementedException.
 */
using System;
using ValsaZa;
using MileVan.Model;
using System.Windows;
using System.Data.SQLite;
using Newtonsoft.Json;

namespace MileVan.ProductProtocol
{
    class PRHPProductProtocol : IProductProtocol
    {
        /// <summary>
        /// One model instance is overwritten by each successful decode and returned by reference,
        /// so earlier results change when a new frame arrives.
        /// </summary>
        PRHPDataModel mDataModel = new PRHPDataModel();
        /// <summary>
        /// Becomes true after the first complete decode; GetInsertHistorySQLFromData returns early
        /// while it is false.
        /// </summary>
        private bool bInitDataFinished = false;

        #region 接口实现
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
            string mRetString = "";
            if (!bInitDataFinished)
                return mRetString;
            return mRetString;
        }

        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string mRetString = "";
            // Accepts only frames with iLen 26 (7 + 17 + 2). Any other length returns the string
            // "" instead of the model, so the caller must check the returned type.
            if (iLen != ((7 + 17) + 2))//payload length
                return "";
            //参照修改协议
            short mReadIndex = 0;
            // Unlike a layout of only 16-bit registers, this frame mixes one-byte and two-byte
            // fields from offset 11, so mLen advances by 1 or 2 per field.
            short mLen = 11;

            // Bytes 2..5 are a big-endian 32-bit seconds count added to 1970-01-01 00:00:00; for
            // example, 00 00 0E 10 (3600) gives 1970-01-01 01:00:00.
            UInt64 a = data[5];
            UInt64 b = data[4];
            UInt64 c = data[3];
            UInt64 d = data[2];
            UInt64 t = a | (b << 8) | (c << 16) | (d << 24);
            DateTime mUpdateTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(t);
            mDataModel.UpdateTime = mUpdateTime.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "0274";

            // The unit byte at offset 11 gives ℃ when it is 0 and ℉ for any other value.
            mReadIndex = data[mLen];
            mLen++;
            if (mReadIndex == 0)
                mDataModel.wdUnit = "℃";
            else
                mDataModel.wdUnit = "℉";
            // The temperature scale is fixed at one decimal, so PV and SV below take the value/10
            // branch with "#0.0". For example, 00 FA (250) gives "25.0", and FF 9C, which the
            // short cast makes -100, gives "-10.0".
            mDataModel.wdBits = 10;

            short sreadVal = (short)((data[mLen] << 8) + (data[mLen + 1]));
            mLen += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdPV = sreadVal.ToString();
            else if (mDataModel.wdBits == 10)
                mDataModel.wdPV = ((double)sreadVal / (double)mDataModel.wdBits).ToString("#0.0");
            else
                mDataModel.wdPV = ((double)sreadVal / (double)mDataModel.wdBits).ToString("#0.00");
            sreadVal = (short)((data[mLen] << 8) + (data[mLen + 1]));
            mLen += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdSV = sreadVal.ToString();
            else if (mDataModel.wdBits == 10)
                mDataModel.wdSV = ((double)sreadVal / (double)mDataModel.wdBits).ToString("#0.0");
            else
                mDataModel.wdSV = ((double)sreadVal / (double)mDataModel.wdBits).ToString("#0.00");
            // The time-unit byte at offset 16 gives 分钟 when it is 0 and 小时 for any other value.
            mReadIndex = data[mLen];
            mLen++;
            if (mReadIndex == 0)
                mDataModel.tmUnit = "分钟";
            else
                mDataModel.tmUnit = "小时";

            // The range limits are constants and are not read from the frame.
            mDataModel.wdMax = "1200.0";
            mDataModel.wdMin = "-58.0";

            // Time values at offsets 17–18 and 19–20 are big-endian signed 16-bit numbers stored
            // as raw integers, without scaling.
            sreadVal = (short)((data[mLen] << 8) + (data[mLen + 1]));
            mDataModel.tmPV = sreadVal.ToString();
            mLen += 2;

            sreadVal = (short)((data[mLen] << 8) + (data[mLen + 1]));
            mDataModel.tmSV = sreadVal.ToString();
            mLen += 2;

            // The last three fields are single unsigned bytes (0–255) at offsets 21, 22 and 23.
            // mLen ends at 24, so the last two bytes of the frame are not read.
            sreadVal = Convert.ToInt16(data[mLen]);
            mLen++;
            mDataModel.rts = sreadVal.ToString();

            sreadVal = Convert.ToInt16(data[mLen]);
            mLen++;
            mDataModel.csn = sreadVal.ToString();

            sreadVal = Convert.ToInt16(data[mLen]);
            mLen++;
            mDataModel.bjstatus = sreadVal.ToString();

            // Signals that the model holds a decoded frame, which GetInsertHistorySQLFromData
            // checks.
            bInitDataFinished = true;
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

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }

        #endregion
    }
}

/*
 * Decodes one device type's 18-byte real-time frames into a retained UAPKDataModel.
 * GetRealDataSQLFromData checks the length and a fixed byte, builds a timestamp from bytes 2–5,
 * then reads three big-endian 16-bit values starting at offset 8, one of them scaled to a
 * one-decimal temperature. A flag set at the end of a decode is what GetInsertHistorySQLFromData
 * checks. Most other interface members throw NotImplementedException.
 */
using System;
using ValsaZa;
using MileVan.Model;
using System.Windows;
using System.Data.SQLite;
using Newtonsoft.Json;

namespace MileVan.ProductProtocol
{
    class UAPKProductProtocol : IProductProtocol
    {
        /// <summary>
        /// One model instance is refilled by each successful decode and returned by reference, so
        /// its fields reflect only the latest frame.
        /// </summary>
        UAPKDataModel mDataModel = new UAPKDataModel();
        /// <summary>
        /// Set true once a frame has been fully decoded; GetInsertHistorySQLFromData tests it
        /// first.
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

            // The frame is rejected unless iLen is 18 and byte 1 is 0x44. Because ||
            // short-circuits, byte 1 is read only when the length matches. On rejection the string
            // "" is returned instead of the model.
            if ((iLen != (14 + 4)) || (data[1] != 0x44))//payload length
                return "";
            //参照修改协议
            short mReadIndex = 0;
            // Fields begin at offset 8. mLen stays fixed, and mReadIndex is the offset relative to
            // it, advanced by one for each byte consumed.
            short mLen = 8;

            // Bytes 2..5 are a big-endian 32-bit seconds count added to 1970-01-01 00:00:00; for
            // example, 00 00 00 3C gives 1970-01-01 00:01:00.
            UInt64 a = data[5];
            UInt64 b = data[4];
            UInt64 c = data[3];
            UInt64 d = data[2];
            UInt64 t = a | (b << 8) | (c << 16) | (d << 24);
            DateTime mUpdateTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(t);
            mDataModel.UpdateTime = mUpdateTime.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "0048";

            // Bytes 8–9 are read high byte first, cast to short so values of 0x8000 and above
            // become negative, and stored as a plain integer string.
            short sreadVal = (short)((data[mLen + mReadIndex] << 8) + (data[mLen + mReadIndex + 1]));
            mReadIndex++;
            mReadIndex++;
            mDataModel.DYVal = sreadVal.ToString();
            // These two increments skip bytes 10–11 without reading them, so the next field comes
            // from bytes 12–13.
            mReadIndex++;
            mReadIndex++;

            sreadVal = (short)((data[mLen + mReadIndex] << 8) + (data[mLen + mReadIndex + 1]));
            mReadIndex++;
            mReadIndex++;
            mDataModel.MJVal = sreadVal.ToString();

            // Bytes 14–15 are divided by 10 and shown with one decimal, so 01 05 (261) gives
            // "26.1" and FF 9C (-100) gives "-10.0". Reading stops after byte 15, leaving bytes
            // 16–17 unread.
            sreadVal = (short)((data[mLen + mReadIndex] << 8) + (data[mLen + mReadIndex + 1]));
            mReadIndex++;
            mReadIndex++;
            mDataModel.TempVal = ((double)(sreadVal) / 10.0).ToString("#0.0");

            // Records a completed decode for GetInsertHistorySQLFromData.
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

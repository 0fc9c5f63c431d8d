/*
 * Decodes fixed-length real-time data frames from one device type into a single PRD9000DataModel
 * that the class keeps and reuses. GetRealDataSQLFromData checks the frame length, turns bytes 2–5
 * into a timestamp, then reads big-endian 16-bit fields from offset 11 onward into the model and
 * sets a flag when it finishes. GetInsertHistorySQLFromData reads that flag, so it is meant to run
 * after a successful decode. Most other members of the protocol interface throw
 * NotImplementedException.
 */
using System;
using ValsaZa;
using MileVan.Model;
using System.Windows;
using System.Data.SQLite;
using Newtonsoft.Json;

namespace MileVan.ProductProtocol
{
    class PRD9000ProductProtocol : IProductProtocol
    {
        /// <summary>
        /// One model instance is filled in place by every successful decode, and the same reference
        /// is returned each time, so a caller holding an earlier result sees it change on the next
        /// frame. wdBits keeps its value from the previous frame until the decimal-setting field
        /// overwrites it.
        /// </summary>
        PRD9000DataModel mDataModel = new PRD9000DataModel();
        /// <summary>
        /// Set once GetRealDataSQLFromData has decoded a frame into mDataModel;
        /// GetInsertHistorySQLFromData checks it before anything else.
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

        /// <summary>
        /// Returns the string "" when iLen is not 39 and the filled model otherwise, so callers
        /// have to check the returned object's type. Fields are read at fixed offsets from the
        /// start of data.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string mRetString = "";
            if (iLen != 39)//39 payload length
                return "";
            //参照修改协议
            short mReadIndex = 0;
            // Register fields start at offset 11; mLen is the running read position, and each
            // 16-bit field advances it by 2.
            short mLen = 11;
            // Bytes 2..5 form a big-endian unsigned 32-bit count of seconds added to 1970-01-01
            // 00:00:00. For example, 00 00 00 3C gives 60 seconds and therefore 1970-01-01
            // 00:01:00. No time-zone conversion is applied to the result.
            UInt64 a = data[5];
            UInt64 b = data[4];
            UInt64 c = data[3];
            UInt64 d = data[2];
            UInt64 t = a | (b << 8) | (c << 16) | (d << 24);
            DateTime mUpdateTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(t);
            mDataModel.UpdateTime = mUpdateTime.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "0272";

            // Each field is high byte first, and the cast to short makes raw values of 0x8000 and
            // above negative (for example, FF C6 gives -58). For this field, 0 selects ℃ and any
            // other value selects ℉.
            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            if (mReadIndex == 0)
                mDataModel.wdUnit = "℃";
            else
                mDataModel.wdUnit = "℉";

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            if (mReadIndex == 0)
                mDataModel.tmUnit = "分钟";
            else
                mDataModel.tmUnit = "分钟";

            // Decimal setting at offsets 15–16: 0 means integer readings (wdBits 1) and anything
            // else means one decimal place (wdBits 10). It has to be read before the max, min, set
            // and actual temperatures below, because they are scaled by it.
            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            if (mReadIndex == 0)
                mDataModel.wdBits = 1;
            else
                mDataModel.wdBits = 10;

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            // With wdBits 10 the raw value is divided by 10 and shown with one decimal, so 01 2C
            // (300) gives "30.0". With wdBits 1 the same bytes give "300".
            if (mDataModel.wdBits == 1)
                mDataModel.wdMax = mReadIndex.ToString();
            else
                mDataModel.wdMax = ((double)mReadIndex / (double)mDataModel.wdBits).ToString("#0.0");

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdMin = mReadIndex.ToString();
            else
                mDataModel.wdMin = ((double)mReadIndex / (double)mDataModel.wdBits).ToString("#0.0");

            // Only the first byte of this 16-bit state field (offset 21) is read; mLen still
            // advances by 2, which skips its second byte.
            byte bState = data[mLen];
            mLen += 2;
            // Bits 0–6 of the state byte each become "1" or "0". For example, 0x05 sets wdyc and
            // qwbj to "1" and the other five to "0". Bit 7 is not read.
            int wdyc = (bState & 0x01) == 0x01 ? 1 : 0;
            int cwbj = (bState & 0x02) == 0x02 ? 1 : 0;
            int qwbj = (bState & 0x04) == 0x04 ? 1 : 0;
            int dswbj = (bState & 0x08) == 0x08 ? 1 : 0;
            int gswbj = (bState & 0x10) == 0x10 ? 1 : 0;
            int mzt = (bState & 0x20) == 0x20 ? 1 : 0;
            int jrsc = (bState & 0x40) == 0x40 ? 1 : 0;
            mDataModel.wdyc = wdyc.ToString();
            mDataModel.cwbj = cwbj.ToString();
            mDataModel.qwbj = qwbj.ToString();
            mDataModel.dswbj = dswbj.ToString();
            mDataModel.gswbj = gswbj.ToString();
            mDataModel.mzt = mzt.ToString();
            mDataModel.jrsc = jrsc.ToString();

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            mDataModel.ctsn = mReadIndex.ToString();

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            mDataModel.csn = mReadIndex.ToString();

            // Set and actual temperatures use the same wdBits scaling as the limits above, while
            // the time values tmSV and tmPV are stored unscaled.
            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdSV = mReadIndex.ToString();
            else
                mDataModel.wdSV = ((double)mReadIndex / (double)mDataModel.wdBits).ToString("#0.0");

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            mDataModel.tmSV = mReadIndex.ToString();

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdPV = mReadIndex.ToString();
            else
                mDataModel.wdPV = ((double)mReadIndex / (double)mDataModel.wdBits).ToString("#0.0");

            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            mDataModel.tmPV = mReadIndex.ToString();

            // This is the last field, at offsets 35–36. mLen ends at 37, so the final two bytes of
            // the 39-byte frame are not read here.
            mReadIndex = (short)((data[mLen] << 8) + data[mLen + 1]);
            mLen += 2;
            mDataModel.rts = mReadIndex.ToString();

            // Marks that the model now holds decoded data, which GetInsertHistorySQLFromData
            // checks first.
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

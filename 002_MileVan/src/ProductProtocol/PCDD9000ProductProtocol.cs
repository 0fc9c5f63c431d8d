/*
 * Decodes a 35-byte status frame into the single PCDD9000DataModel this class keeps and tags it
 * with device code "0258". After a big-endian seconds count at bytes 2 to 5, it reads eleven
 * big-endian signed 16-bit words from byte 11: unit flags, a multiplier flag, temperature limits,
 * an alarm bit word, readings and setpoints. The multiplier flag is read third and decides how
 * later temperature words are scaled, so the word order matters. A full decode sets
 * bInitDataFinished, which GetInsertHistorySQLFromData checks first.
 */
using System;
using System.Data.SqlClient;
using ValsaZa;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    /// <summary>
    /// IProductProtocol implementation whose real-data decoder fills PCDD9000DataModel.
    /// </summary>
    class PCDD9000ProductProtocol : IProductProtocol
    {

        /// <summary>
        /// Shared across calls: every accepted frame overwrites this model, and the same reference
        /// is returned.
        /// </summary>
        private PCDD9000DataModel mDataModel = new PCDD9000DataModel();
        /// <summary>
        /// Becomes true after the first 35-byte frame has been fully decoded and is never reset in
        /// this class.
        /// </summary>
        bool bInitDataFinished = false;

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
        /// Returns an empty string for any length other than 35; otherwise returns the shared
        /// model. data must hold at least 33 bytes, since the last word read sits at indexes 31 and
        /// 32; bytes 33 and 34 are not read.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";

            if (iLen != 35)
                return "";


            short dataVales = 0;
            int iDecVal = 11;

            // Bytes 2 to 5 are combined big-endian, with byte 2 as the most significant, into
            // seconds since 1970-01-01 00:00:00.
            ulong ilongData0 = data[5];
            ulong ilongData1 = data[4];
            ulong ilongData2 = data[3];
            ulong ilongData3 = data[2];
            ulong ulDateVal = ilongData0 + (ilongData1 << 8) + (ilongData2 << 16) + (ilongData3 << 24);
            DateTime dt = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(ulDateVal);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            // The tag is always the fixed string "0258", whatever ProductID holds.
            mDataModel.DevCode = "0258";


            //---------------------------------------------
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //温度单位0--摄氏度 1--华氏度
            mDataModel.TempUnit = dataVales.ToString();
            // TempUnit keeps the raw word as text, and TempUnitName keeps only a label;
            // temperature values are never converted between units.
            if (dataVales == 0)
                mDataModel.TempUnitName = "℃";
            else
                mDataModel.TempUnitName = "℉";


            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //时间单位0--分钟 1--小时
            mDataModel.TimeUnit = dataVales.ToString();
            // Any nonzero time-unit word selects the hours label, not only 1.
            if (dataVales == 0)
                mDataModel.TimeUnitName = "分钟";
            else
                mDataModel.TimeUnitName = "小时";


            // Flag 0 gives a multiplier of 1 and any other value gives 10. It must be decoded
            // before the limits and temperatures that divide by it.
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //温度倍数 0--1 1--10
            if (dataVales == 0)
                mDataModel.MultipleBit = 1;
            else
                mDataModel.MultipleBit = 10;


            // The limits use integer division, which truncates toward zero: with MultipleBit 10,
            // raw 1505 gives 150 and raw -1505 gives -150.
            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //温度上限
            mDataModel.TempMaxVal = (short)(dataVales / mDataModel.MultipleBit);

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            //温度下线
            mDataModel.TempMinVal = (short)(dataVales / mDataModel.MultipleBit);

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            int ia1, ia2, ia3, ia4, ia5, ia6, ia7, ia8;

            // Only the low byte of the alarm word is used, and bits 0 to 6 each become "1" or "0"
            // in one alarm field. A low byte of 0x05 sets wdyc and qwbj to "1" and the other five
            // fields to "0"; the high byte is ignored.
            byte byteAlarm = (byte)(dataVales & 0xff);
            ia1 = ((byteAlarm & 0x01) == 0x01) ? 1 : 0;
            ia2 = ((byteAlarm & 0x02) == 0x02) ? 1 : 0;
            ia3 = ((byteAlarm & 0x04) == 0x04) ? 1 : 0;
            ia4 = ((byteAlarm & 0x08) == 0x08) ? 1 : 0;
            ia5 = ((byteAlarm & 0x10) == 0x10) ? 1 : 0;
            ia6 = ((byteAlarm & 0x20) == 0x20) ? 1 : 0;
            ia7 = ((byteAlarm & 0x40) == 0x40) ? 1 : 0;
            ia8 = ((byteAlarm & 0x80) == 0x80) ? 1 : 0;
            mDataModel.wdyc = ia1.ToString();
            mDataModel.cwbj = ia2.ToString();
            mDataModel.qwbj = ia3.ToString();
            mDataModel.dswbj = ia4.ToString();
            mDataModel.gswbj = ia5.ToString();
            mDataModel.mzt = ia6.ToString();
            mDataModel.jrsc = ia7.ToString();


            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;

            // With a multiplier of 1 the raw integer is kept; with 10 the value is shown to one
            // decimal, so raw 365 gives "36.5".
            if (mDataModel.MultipleBit == 1)
                mDataModel.TempVal = (dataVales / mDataModel.MultipleBit).ToString();
            else
                mDataModel.TempVal = ((double)dataVales * 1.0 / mDataModel.MultipleBit).ToString("#0.0");



            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // TimerLen at indexes 25 and 26 is stored unscaled.
            mDataModel.TimerLen = dataVales.ToString();

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;

            // The else branch divides by a literal 10, which equals MultipleBit there because the
            // flag only yields 1 or 10.
            if (mDataModel.MultipleBit == 1)
                mDataModel.TempSettingVal = (dataVales / mDataModel.MultipleBit).ToString();
            else
                mDataModel.TempSettingVal = ((double)dataVales * 1.0 / 10).ToString("#0.0");


            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            // The time setting and the run state at indexes 29-30 and 31-32 are stored as raw
            // signed decimal text.
            mDataModel.TimeSettingVal = dataVales.ToString();

            dataVales = (short)((data[iDecVal] << 8) + data[iDecVal + 1]);
            iDecVal += 2;
            mDataModel.RunState = dataVales.ToString();

            // Set only after every field has been read, so it marks that the model holds at least
            // one complete frame.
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
            // Returns an empty string for any input; this class decodes no log records.
            return "";
        }

    }
}

/*
 * Decodes fixed-length binary frames from one device type into a P1406DataModel held by the class.
 * GetRealDataSQLFromData reads a big-endian seconds-since-1970 timestamp from bytes 2 to 5. It
 * then reads twenty big-endian 16-bit fields from offset 11 and turns each into display text. Only
 * that method sets the flag GetInsertHistorySQLFromData checks, so that method returns early until
 * one 53-byte frame has been parsed. GetLogDataFromFile returns an empty string for any input.
 */
using System;
using ValsaZa;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    partial class P1406ProductProtocol : IProductProtocol
    {
        /// <summary>
        /// A single model instance is filled in place, and every successful decode returns this
        /// same object. A caller that keeps the reference will see its values replaced by the next
        /// frame.
        /// </summary>
        P1406DataModel mDataModel = new P1406DataModel();
        /// <summary>
        /// Becomes true after the first 53-byte frame is decoded and is never reset afterwards.
        /// </summary>
        bool bInitDataFinished = false;

        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            String sqlStr = "";
            if (bInitDataFinished == false)
                return sqlStr;

            return sqlStr;

        }

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            String sqlStr = "";
            // Any other length returns an empty string instead of the model, so callers must check
            // the returned object's type. A length of 53 also keeps every read in range, because
            // the last field read ends at byte 50.
            if (iLen != 53)
                return "";

            ulong v1 = data[5];
            ulong v2 = data[4];
            ulong v3 = data[3];
            ulong v4 = data[2];
            // Bytes 2 to 5 form a big-endian count of seconds. For example 00 00 0E 10 gives 3600,
            // which becomes 1970-01-01 01:00:00. The date is built without any time-zone
            // conversion.
            ulong v = (v1 << 0) + (v2 << 8) + (v3 << 16) + (v4 << 24);
            DateTime dt = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(v);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "5126";
            short sv = 0;
            short index = 11;
            // Each field is two bytes, high byte first, cast to short so raw values from 0x8000 up
            // become negative. The index must advance by 2 after every read, or every later field
            // shifts onto the wrong bytes.
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.ybzt = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (sv == 0)
                mDataModel.wdUnit = "℃";
            else
                mDataModel.wdUnit = "℉";
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            // Temperatures arrive in tenths and "#0.0" always prints one decimal. For example raw
            // FF 38 is 65336, which as a short is -200 and prints as -20.0.
            mDataModel.wdMax = ((double)sv / 10.0).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.wdMin = ((double)sv / 10.0).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.sdMax = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.sdMin = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.wdPV = ((double)sv / 10.0).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.wdSV = ((double)sv / 10.0).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.sdPV = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.sdSV = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.tmPV = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.tmSV = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.csn = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.bhwdPV = ((double)sv / 10.0).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.csm = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.sdSelected = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.tmMode = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.rts = sv.ToString();
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            // Only zero selects the first direction label; any nonzero code gives the second.
            if (sv == 0)
                mDataModel.MotorDir = "正转";
            else
                mDataModel.MotorDir = "反转";
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.bhwdSV = ((double)sv / 10.0).ToString("#0.0");

            // Set only here, after all twenty fields have been written into the model.
            bInitDataFinished = true;
            return mDataModel;
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}

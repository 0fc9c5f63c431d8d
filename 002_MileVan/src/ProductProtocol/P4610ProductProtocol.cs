/*
 * Decodes 37-byte binary frames from another device type into a P4610DataModel. After the
 * big-endian timestamp at bytes 2 to 5, eight single-byte flags at offsets 11 to 18 choose the
 * unit text and a scale of 1 or 10 for temperature, CO2, O2 and humidity. Seven big-endian 16-bit
 * readings follow, each formatted with the scale chosen for its quantity, and two single bytes
 * close the frame. The flags must be decoded before the readings because each reading's formatting
 * branches on them. GetInsertHistorySQLFromData and GetLogDataFromFile return empty strings.
 */
using System;
using ValsaZa;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    partial class P4610ProductProtocol : IProductProtocol
    {
        /// <summary>
        /// One instance is reused for every frame and returned by reference, so each decode
        /// overwrites what earlier callers received.
        /// </summary>
        P4610DataModel mDataModel = new P4610DataModel();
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
            // A wrong length returns an empty string rather than the model. At 37 bytes every read
            // stays in range, since the last byte read is at offset 34.
            if (iLen != 37)
                return "";

            ulong v1 = data[5];
            ulong v2 = data[4];
            ulong v3 = data[3];
            ulong v4 = data[2];
            // Bytes 2 to 5 are a big-endian seconds count from 1970-01-01. For example 00 01 51 80
            // is 86400, giving 1970-01-02 00:00:00.
            ulong v = (v1 << 0) + (v2 << 8) + (v3 << 16) + (v4 << 24);
            DateTime dt = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(v);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "4610";
            short sv = 0;
            short index = 11;
            // Flags are read one byte at a time. Zero selects the first option, and any nonzero
            // value selects the second.
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.wdUnit = "℃";
            else
                mDataModel.wdUnit = "℉";
            sv = data[index];
            index++;
            // The scale is stored as the divisor applied to the matching readings later. A value
            // of 1 keeps whole numbers, and 10 means the reading is sent in tenths.
            if (sv == 0)
                mDataModel.wdBits = 1;
            else
                mDataModel.wdBits = 10;
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.co2Unit = "%";
            else
                mDataModel.co2Unit = "ppm";
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.co2Bits = 1;
            else
                mDataModel.co2Bits = 10;
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.o2Unit = "%";
            else
                mDataModel.o2Unit = "ppm";
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.o2Bits = 1;
            else
                mDataModel.o2Bits = 10;
            // This byte is read only so the index moves past its position. The humidity unit is
            // set to % whatever the byte holds.
            sv = data[index];
            index++;
            mDataModel.hdUnit = "%";
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.hdBits = 1;
            else
                mDataModel.hdBits = 10;
            // Readings are high byte first and cast to short, so raw values from 0x8000 up are
            // negative. With a scale of 10, raw 01 72 is 370 and prints as 37.0; with a scale of 1
            // the same bytes print as 370.
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdPV = sv.ToString();
            else
                mDataModel.wdPV = ((double)sv / (double)mDataModel.wdBits).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdSV = sv.ToString();
            else
                mDataModel.wdSV = ((double)sv / (double)mDataModel.wdBits).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.co2Bits == 1)
                mDataModel.co2PV = sv.ToString();
            else
                mDataModel.co2PV = ((double)sv / (double)mDataModel.co2Bits).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.co2Bits == 1)
                mDataModel.co2SV = sv.ToString();
            else
                mDataModel.co2SV = ((double)sv / (double)mDataModel.co2Bits).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.o2Bits == 1)
                mDataModel.o2PV = sv.ToString();
            else
                mDataModel.o2PV = ((double)sv / (double)mDataModel.o2Bits).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.o2Bits == 1)
                mDataModel.o2SV = sv.ToString();
            else
                mDataModel.o2SV = ((double)sv / (double)mDataModel.o2Bits).ToString("#0.0");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.hdBits == 1)
                mDataModel.hdPV = sv.ToString();
            else
                mDataModel.hdPV = ((double)sv / (double)mDataModel.hdBits).ToString("#0.0");
            // The frame ends with two single bytes at offsets 33 and 34, stored as their decimal
            // text; bytes 35 and 36 are not read.
            byte bv = data[index];
            index++;
            mDataModel.rts = bv.ToString();
            sv = data[index];
            index++;
            mDataModel.bjState = sv.ToString();

            return mDataModel;

        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}

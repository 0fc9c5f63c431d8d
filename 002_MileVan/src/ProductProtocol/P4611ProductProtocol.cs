/*
 * Decodes two kinds of records from a third device type, filling one instance of each model held
 * by the class. GetRealDataSQLFromData parses a 37-byte frame into a P4611DataModel. The frame
 * holds a timestamp at bytes 2 to 5, eight single-byte unit and scale flags from offset 11, seven
 * big-endian 16-bit readings scaled by those flags, and two trailing single bytes.
 * GetLogDataFromFile parses a 14-byte log record, made of a timestamp and a one-byte event code at
 * offset 11, into a LogDataModel whose content is the matching event text. Each method returns its
 * shared instance, or an empty string when the length does not match.
 */
using System;
using ValsaZa;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    partial class P4611ProductProtocol : IProductProtocol
    {
        /// <summary>
        /// The same live-data instance is returned on every successful call and overwritten by the
        /// next frame. A caller that needs earlier values must copy them out before decoding again.
        /// </summary>
        P4611DataModel mDataModel = new P4611DataModel();
        /// <summary>
        /// Shared by every decoded log record; each call overwrites recordTime and content in place
        /// and returns this same object.
        /// </summary>
        LogDataModel logDataModel = new LogDataModel();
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
            // The live frame must be exactly 37 bytes; any other length returns an empty string,
            // so callers must check the returned type. Reads stop at offset 34, so this length
            // keeps them in range.
            if (iLen != 37)
                return "";

            ulong v1 = data[5];
            ulong v2 = data[4];
            ulong v3 = data[3];
            ulong v4 = data[2];
            // Bytes 2 to 5 hold a big-endian count of seconds since 1970-01-01, added without
            // time-zone conversion. For example 00 00 0E 10 is 3600, giving 1970-01-01 01:00:00.
            ulong v = (v1 << 0) + (v2 << 8) + (v3 << 16) + (v4 << 24);
            DateTime dt = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(v);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "4611";
            short sv = 0;
            short index = 11;
            // Eight flag bytes come in unit-then-scale pairs for temperature, CO2, O2 and
            // humidity. Zero picks the first option, and any nonzero value picks the second. They
            // must be read before the readings, whose formatting depends on them.
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.wdUnit = "℃";
            else
                mDataModel.wdUnit = "℉";
            sv = data[index];
            index++;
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
            // The humidity unit follows its flag byte like the others: zero gives %, anything else
            // ppm.
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.hdUnit = "%";
            else
                mDataModel.hdUnit = "ppm";
            sv = data[index];
            index++;
            if (sv == 0)
                mDataModel.hdBits = 1;
            else
                mDataModel.hdBits = 10;
            // Each reading is two bytes, high byte first, cast to short so raw values from 0x8000
            // up are negative. At scale 1 the raw integer is printed; at scale 10 it is divided by
            // ten with one decimal. For example raw 00 FA is 250, printed as 250 or as 25.0.
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdPV = sv.ToString();
            else if (mDataModel.wdBits == 10)
                mDataModel.wdPV = ((double)sv / 10.0).ToString("#0.0");
            else
                mDataModel.wdPV = ((double)sv / 100.0).ToString("#0.00");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.wdBits == 1)
                mDataModel.wdSV = sv.ToString();
            else if (mDataModel.wdBits == 10)
                mDataModel.wdSV = ((double)sv / 10.0).ToString("#0.0");
            else
                mDataModel.wdSV = ((double)sv / 100.0).ToString("#0.00");
            // CO2 readings use the CO2 scale flag, not the temperature one, so each quantity's
            // flag must match its pair of readings.
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.co2Bits == 1)
                mDataModel.co2PV = sv.ToString();
            else if (mDataModel.co2Bits == 10)
                mDataModel.co2PV = ((double)sv / 10.0).ToString("#0.0");
            else
                mDataModel.co2PV = ((double)sv / 100.0).ToString("#0.00");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.co2Bits == 1)
                mDataModel.co2SV = sv.ToString();
            else if (mDataModel.co2Bits == 10)
                mDataModel.co2SV = ((double)sv / 10.0).ToString("#0.0");
            else
                mDataModel.co2SV = ((double)sv / 100.0).ToString("#0.00");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.o2Bits == 1)
                mDataModel.o2PV = sv.ToString();
            else if (mDataModel.o2Bits == 10)
                mDataModel.o2PV = ((double)sv / 10.0).ToString("#0.0");
            else
                mDataModel.o2PV = ((double)sv / 100.0).ToString("#0.00");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.o2Bits == 1)
                mDataModel.o2SV = sv.ToString();
            else if (mDataModel.o2Bits == 10)
                mDataModel.o2SV = ((double)sv / 10.0).ToString("#0.0");
            else
                mDataModel.o2SV = ((double)sv / 100.0).ToString("#0.00");
            sv = (short)((data[index] << 8) + data[index + 1]);
            index += 2;
            if (mDataModel.hdBits == 1)
                mDataModel.hdPV = sv.ToString();
            else if (mDataModel.hdBits == 10)
                mDataModel.hdPV = ((double)sv / 10.0).ToString("#0.0");
            else
                mDataModel.hdPV = ((double)sv / 100.0).ToString("#0.00");
            // The last two fields are single bytes at offsets 33 and 34, kept as decimal text;
            // bytes 35 and 36 are not read.
            sv = data[index];
            index++;
            mDataModel.rts = sv.ToString();
            sv = data[index];
            index++;
            mDataModel.bjstatus = sv.ToString();
            return mDataModel;

        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            String sqlStr = "";
            // Log records are exactly 14 bytes; any other length returns an empty string instead
            // of the log model.
            if (iLen != 14)
                return "";

            ulong v1 = data[5];
            ulong v2 = data[4];
            ulong v3 = data[3];
            ulong v4 = data[2];
            // The record time uses the same big-endian seconds-since-1970 encoding at bytes 2 to 5
            // as the live frame.
            ulong v = (v1 << 0) + (v2 << 8) + (v3 << 16) + (v4 << 24);
            DateTime dt = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(v);
            logDataModel.recordTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            // Bytes 6 to 10 are skipped. The event code is the single byte at offset 11, so its
            // value lies between 0 and 255.
            short index = 11;
            //记录
            short bv = data[index];
            index++;
            // Codes 0 to 27 and 39 to 57 have texts. For codes 9 to 27, the text for code n+30
            // records the stop, door closing or clearing of the event at code n. For example, 13
            // is a main temperature sensor fault and 43 its clearing. Codes 0 to 8 have no such
            // pair.
            if (bv == 0)
                logDataModel.content = "设备关机";
            else if (bv == 1)
                logDataModel.content = "设备开机";
            else if (bv == 2)
                logDataModel.content = "刪除历史数据";
            else if (bv == 3)
                logDataModel.content = "删除操作日志";
            else if (bv == 4)
                logDataModel.content = "导出历史数据";
            else if (bv == 5)
                logDataModel.content = "导出操作日志";
            else if (bv == 6)
                logDataModel.content = "温度设定值改变";
            else if (bv == 7)
                logDataModel.content = "Co2设定值改变";
            else if (bv == 8)
                logDataModel.content = "O2设定值改变";
            else if (bv == 9)
                logDataModel.content = "开启运行";
            else if (bv == 10)
                logDataModel.content = "开启自整定";
            else if (bv == 11)
                logDataModel.content = "开启灭菌";
            else if (bv == 12)
                logDataModel.content = "设备开门";
            else if (bv == 13)
                logDataModel.content = "主温传感器故障";
            else if (bv == 14)
                logDataModel.content = "门温故障";
            else if (bv == 15)
                logDataModel.content = "CO2溢出";
            else if (bv == 16)
                logDataModel.content = "O2溢出";
            else if (bv == 17)
                logDataModel.content = "低水位报警";
            else if (bv == 18)
                logDataModel.content = "主温上偏差报警";
            else if (bv == 19)
                logDataModel.content = "主温下偏差报警";
            else if (bv == 20)
                logDataModel.content = "门温上偏差报警";
            else if (bv == 21)
                logDataModel.content = "CO2超浓度";
            else if (bv == 22)
                logDataModel.content = "CO2欠浓度";
            else if (bv == 23)
                logDataModel.content = "O2超浓度";
            else if (bv == 24)
                logDataModel.content = "O2欠浓度";
            else if (bv == 25)
                logDataModel.content = "门控报警";
            else if (bv == 26)
                logDataModel.content = "CO2传感器通讯故障";
            else if (bv == 27)
                logDataModel.content = "CO2传感器故障";
            else if (bv == 39)
                logDataModel.content = "停止运行";
            else if (bv == 40)
                logDataModel.content = "停止自整定";
            else if (bv == 41)
                logDataModel.content = "停止灭菌";
            else if (bv == 42)
                logDataModel.content = "设备关门";
            else if (bv == 43)
                logDataModel.content = "主温传感器故障解除";
            else if (bv == 44)
                logDataModel.content = "门温传感器故障解除";
            else if (bv == 45)
                logDataModel.content = "CO2溢出报警解除";
            else if (bv == 46)
                logDataModel.content = "O2溢出报警解除";
            else if (bv == 47)
                logDataModel.content = "低水位报警解除";
            else if (bv == 48)
                logDataModel.content = "主温上偏差报警解除";
            else if (bv == 49)
                logDataModel.content = "主温下偏差报警解除";
            else if (bv == 50)
                logDataModel.content = "门温上偏差报警解除";
            else if (bv == 51)
                logDataModel.content = "CO2超浓度报警解除";
            else if (bv == 52)
                logDataModel.content = "CO2欠浓度报警解除";
            else if (bv == 53)
                logDataModel.content = "O2超浓度报警解除";
            else if (bv == 54)
                logDataModel.content = "O2欠浓度报警解除";
            else if (bv == 55)
                logDataModel.content = "门控报警解除";
            else if (bv == 56)
                logDataModel.content = "CO2传感器通讯故障解除";
            else if (bv == 57)
                logDataModel.content = "CO2传感器故障解除";
            else
                logDataModel.content = "";
            // Codes 28 to 38 and 58 to 255 get empty content, while recordTime still carries the
            // record's timestamp. The object returned is the shared instance, overwritten by the
            // next log record decoded.
            return logDataModel;
        }
    }
}

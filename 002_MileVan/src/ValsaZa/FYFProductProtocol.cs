/*
 * Exchanges Modbus frames with a device and turns its replies, and JSON replies from a cloud
 * service, into SQL text for local tables. GetMeasureMessage builds the register read and records
 * the station address. GetRealDataSQLFromData then checks a 37-byte reply against that address,
 * decodes it into one shared FYFDataModel, and sets the flags that gate
 * GetInsertHistorySQLFromData, GetUpdateConfigSQL and IsUpdateConfig. GetWarningSQLFromData
 * decodes the coil reply into status columns. The Get*Protocol methods fill caller buffers with
 * request frames ending in a CRC, and the Write* methods map the first element of a JSON data
 * array onto UPDATE statements.
 */
using System;
using System.Linq;
using ValsaZa.Model;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Data.SQLite;
using CustomControls;


namespace ValsaZa
{
    class FYFProductProtocol : IProductProtocol
    {
        /// <summary>
        /// Each accepted real-data frame overwrites this one model instance, and the history and
        /// config SQL builders read it, so their output reflects only the latest frame.
        /// </summary>
        private FYFDataModel mFYFDataModel = new FYFDataModel();
        ////标志配置信息是否初始化完毕
        private int initFlag = 0;
        ////是否下发配置信息
        private bool IsWriteConfigFinished = false;
        ////数据是否初始化完毕
        private bool bInitDataFinished = false;
        /// <summary>
        /// Holds the station address from the last GetMeasureMessage call. Both reply parsers
        /// reject frames whose first byte differs, so that call must come first; the default 0
        /// matches only address 0.
        /// </summary>
        private byte mStationID = 0;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. a'b
        /// becomes a''b. Null passes through, and String.Format renders it as empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生成历史趋势数据语句
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="iLen">数据长度</param>
        /// <param name="ProductID">产品ID</param>
        /// <returns>返回插入历史库的SQL语句</returns>
        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sql = "";

            ////如果通讯的数据还没有初始化，则不继续
            if (!bInitDataFinished)
                return sql;
            try
            {
                // An empty speed text also means no row is built.
                if (mFYFDataModel.SpeedVal.Equals(""))
                    return sql;
                // The product ID becomes part of a bracketed table name, and any ']' is doubled so
                // it stays inside the brackets, e.g. A]1 gives [A]]1-hdtable].
                String tableName = String.Format("[{0}-hdtable]", ProductID == null ? null : ProductID.Replace("]", "]]"));
                // Temperatures are held as tenths, so TempVal "253" is converted to 25.3 and
                // written with one decimal. Pressure, speed and timer text are inserted as
                // decoded, with a local-time timestamp.
                sql = String.Format("INSERT INTO {0} (SampTime,PressVal,TempVal,SpeedVal,TempVal2,TempSettingVal,SpeedSettingVal,TimerVal,TimerSettingVal)VALUES('{1}','{2}','{3:f1}','{4}','{5:f1}','{6:f1}','{7}','{8}','{9}'); ",
                    tableName,
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    mFYFDataModel.PressVal,
                    Convert.ToDouble(mFYFDataModel.TempVal) / 10,
                    mFYFDataModel.SpeedVal,
                    Convert.ToDouble(mFYFDataModel.TempVal2) / 10,
                    Convert.ToDouble(mFYFDataModel.TempSettingVal) / 10,
                    mFYFDataModel.SpeedSettingVal,
                    mFYFDataModel.TimerVal,
                    mFYFDataModel.TimerSettingVal
                    );
            }
            catch
            {
                CGlobalVar.log.Error("反应釜数据存在异常情况");
            }
            return sql;
        }
        /// <summary>
        /// 获得功读卡协议
        /// </summary>
        /// <param name="iStationID">站地址</param>
        /// <param name="pOutData">返回命令</param>
        /// <returns></returns>
        public int GetMeasureMessage(byte iStationID,byte[] pOutData)
        {
            // Builds the read request through CModbusProtocol and keeps the address so later
            // replies can be matched to it.
            int nRet = CModbusProtocol.GetProtocol0x03(iStationID, 0, 2, 16, ref pOutData);
            mStationID = iStationID;
            return nRet;
        }
        /// <summary>
        /// 解析实时数据通讯缓存数据
        /// </summary>
        /// <param name="data">接收到的数据信息</param>
        /// <param name="iLen">接收到的数据长度</param>
        /// <param name="ProductID">产品ID</param>
        /// <returns>返回值经解析后实时数据在字典的所在位置</returns>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sql = "";
            initFlag = 0;
            // Accepts only a 37-byte function 0x03 reply from the remembered station: address,
            // function code and byte count (3 bytes), 16 two-byte registers (32 bytes), and a
            // 2-byte CRC. initFlag has already been cleared when this rejects.
            if (!((iLen == 37) && mStationID == data[0]) || data[1] != 0x03)
                return "";
            // Each register is read high byte first and cast to Int16, so values from 0x8000 up
            // turn negative, e.g. bytes 0xFF 0x38 give -200. Unit code 0 is MPa, 1 is bar, and any
            // other value is psi.
            mFYFDataModel.PressUnit = (Int16)((data[3] << 8) + data[4]);
            if (mFYFDataModel.PressUnit == 0)
                mFYFDataModel.PressUnitName = "MPa";
            else if (mFYFDataModel.PressUnit == 1)
                mFYFDataModel.PressUnitName = "bar";
            else
                mFYFDataModel.PressUnitName = "psi";
            // The multiplier code sets the decimal places of the pressure text: raw 123 gives
            // "123" with code 0, "12.3" with code 1 and "1.23" with code 2. Codes outside 0–3
            // leave PressVal at its previous value.
            mFYFDataModel.PressMultipleBit = (Int16)((data[5] << 8) + data[6]);
            if (mFYFDataModel.PressMultipleBit == 0)
            {
                mFYFDataModel.PressVal = string.Format("{0}", (Int16)((data[7] << 8) + data[8]));
            }
            else if (mFYFDataModel.PressMultipleBit == 1)
            {
                mFYFDataModel.PressVal = string.Format("{0:f1}", (Int16)((data[7] << 8) + data[8]) * 1.0 / 10);
            }
            else if (mFYFDataModel.PressMultipleBit == 2)
            {
                mFYFDataModel.PressVal = string.Format("{0:f2}", (Int16)((data[7] << 8) + data[8]) * 1.0 / 100);
            }
            else if (mFYFDataModel.PressMultipleBit == 3)
            {
                mFYFDataModel.PressVal = string.Format("{0:f3}", (Int16)((data[7] << 8) + data[8]) * 1.0 / 1000);
            }
            // The limits are kept as numbers for GetUpdateConfigSQL, while the live values below
            // are kept as text.
            mFYFDataModel.MaxTempVal = (Int16)((data[9] << 8) + data[10]);
            mFYFDataModel.MinTempVal = (Int16)((data[11] << 8) + data[12]);
            mFYFDataModel.MaxSpeedVal = (Int16)((data[13] << 8 )+ data[14]);
            mFYFDataModel.MinSpeedVal = (Int16)((data[15] << 8) + data[16]);
            mFYFDataModel.TempVal = ((Int16)((data[17] << 8) + data[18])).ToString();
            mFYFDataModel.SpeedVal = ((Int16)((data[19] << 8) + data[20])).ToString();
            // Hours and minutes come from two separate registers and are joined as "h : m", e.g. 1
            // and 5 give "1 : 5"; minutes are not zero-padded.
            Int16 hour = (Int16)((data[21] << 8) + data[22]);
            Int16 minute = (Int16)((data[23] << 8) + data[24]);
            mFYFDataModel.TimerVal = string.Format("{0} : {1}" ,hour,minute);
            mFYFDataModel.TempVal2 = ((Int16)((data[25] << 8) + data[26])).ToString();
            mFYFDataModel.TempSettingVal =((Int16)((data[27] << 8) + data[28])).ToString();
            mFYFDataModel.SpeedSettingVal =((Int16)((data[29] << 8) + data[30])).ToString();
            hour =(Int16)((data[31] << 8) + data[32]);
            minute =(Int16)((data[33] << 8) + data[34]);
            mFYFDataModel.TimerSettingVal = string.Format("{0} : {1}", hour, minute);
           // The quoted values are numeric text decoded from the frame, so only the product ID
           // goes through quote doubling.
           sql = String.Format("UPDATE [5125-realdatatable] SET PressVal='{0}', TempVal='{1}', SpeedVal='{2}',TempVal2='{3}',TempSettingVal='{4}', SpeedSettingVal='{5}', TimerVal='{6}',TimerSettingVal='{7}',UpdateTime='{8}'"
                + " WHERE  ProductID='{9}'",
                 mFYFDataModel.PressVal,
                 mFYFDataModel.TempVal,
                 mFYFDataModel.SpeedVal,
                 mFYFDataModel.TempVal2,
                 mFYFDataModel.TempSettingVal,
                 mFYFDataModel.SpeedSettingVal,
                 mFYFDataModel.TimerVal,
                 mFYFDataModel.TimerSettingVal,
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                 SqlText(ProductID));
           // These flags are set only after every field has been written, and they enable the
           // config SQL and history row builders.
           initFlag = 1;
            bInitDataFinished = true;
            mFYFDataModel.UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
           // Returns the shared model instance itself rather than the SQL text, while a rejected
           // frame returns an empty string, so the result is either an FYFDataModel or a string.
           return mFYFDataModel;
        }
        /// <summary>
        /// 生成系统运行状态控制命令
        /// </summary>
        /// <param name="flag">系统启动标志</param>
        /// <param name="pOutData">返回数据</param>
        /// <returns>返回实时运行状态命令所占字节数</returns>
        public int GetRunStateProtocol(byte iStationID,short flag, byte[] pOutData)
        {
            int count = 0;
            // Fills an 8-byte Modbus function 0x05 (write single coil) frame for coil 0x0011;
            // pOutData must hold at least 8 bytes.
            pOutData[0] = iStationID;
            pOutData[1] = 0x05;
            pOutData[2] = 0x00;
            pOutData[3] = 0x11;
            //状态0x00 0x00停止 0xff 运行
            if (flag == 0)
            {
                pOutData[4] = 0x00;
                pOutData[5] = 0x00;
            }
            else
            {
                // Any non-zero flag, not only 1, sends 0xFF 0x00.
                pOutData[4] = 0xff;
                pOutData[5] = 0x00;
            }
            // The CRC covers the first six bytes and is appended in the byte order CRC_16 returns;
            // the returned 8 is the frame length to send.
            byte[] crcBuf = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = crcBuf[0];
            pOutData[7] = crcBuf[1];
            count = 8;
            return count;
        }
        /// <summary>
        /// 温度设置
        /// </summary>
        /// <param name="tempVal">要设置的温度值</param>
        /// <param name="pOutData">输出字符数据</param>
        /// <returns></returns>
        public int GetTempSettingProtocol(byte iStationID, short tempVal, byte[] pOutData)
        {
            int count = 0;
            // Builds a function 0x06 (write single register) frame for register 0x000E, with the
            // value high byte first, e.g. 250 gives 0x00 0xFA and -10 gives 0xFF 0xF6.
            pOutData[0] = iStationID;
            pOutData[1] = 0x06;
            pOutData[2] = 0x00;
            pOutData[3] = 0x0E;
            pOutData[4] = (byte)(tempVal >> 8);
            pOutData[5] = (byte)(tempVal & 0xff);
            byte[] crcBuf = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = crcBuf[0];
            pOutData[7] = crcBuf[1];
            count = 8;
            return count;
        }
        /// <summary>
        /// 生成参数配置控制命令
        /// </summary>
        /// <param name="ProductID">产品ID</param>
        /// <returns></returns>
        public string GetUpdateConfigSQL(string ProductID)
        {
            string sql = "";
            // Builds only when the latest GetRealDataSQLFromData call accepted a frame, so the
            // limits come from that frame.
            if (initFlag == 0)
                return sql;
            // Writes the six limits decoded from the frame and leaves DispDataType and ShowPress,
            // which only WriteConfigData sets, untouched.
            sql = String.Format("UPDATE [5125-devconfigtable] SET PressUnit='{0}', PressMultipleBit='{1}', MaxTempVal='{2}',MinTempVal='{3}',MaxSpeedVal='{4}',MinSpeedVal='{5}' "
                + " WHERE  ProductID='{6}'",
                   mFYFDataModel.PressUnit,
                   mFYFDataModel.PressMultipleBit,
                 mFYFDataModel.MaxTempVal,
                 mFYFDataModel.MinTempVal,
                 mFYFDataModel.MaxSpeedVal,
                 mFYFDataModel.MinSpeedVal,
                  SqlText(ProductID)
                 );
            CGlobalVar.log.Debug("更新配置语句:" + sql);
            return sql;
        }
        /// <summary>
        /// 获得异常报警命令
        /// </summary>
        /// <param name="iStationID">站地址</param>
        /// <param name="pOutData">返回字符</param>
        /// <returns></returns>
        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            // Builds a function 0x01 read request through CModbusProtocol and returns its result.
            // It does not update mStationID, so replies are matched against the address from
            // GetMeasureMessage.
            int nRet = CModbusProtocol.GetProtocol0x01(iStationID, 0, 0, 19, ref pOutData);
            return nRet;

        }
        /// <summary>
        /// 解析异常报警通讯数据
        /// </summary>
        /// <param name="data">接收到的字符数据</param>
        /// <param name="iLen">接收到的字符数据长度</param>
        /// <param name="ProductID">产品ID</param>
        /// <returns></returns>
        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sql = "";
            // Accepts only an 8-byte function 0x01 reply: address, function code, byte count,
            // three data bytes and a 2-byte CRC.
            if (!((iLen == 8) && mStationID == data[0]) || data[1] != 0x01)
                return sql;
            // The three data bytes are widened to Int16 and turned into strings by
            // CGlobalVar.ToBinaryString, and single characters of those strings fill the state
            // columns.
            Int16 dataStatus = data[3];
            Int16 tag0 = data[4];
            Int16 tag1 = data[5];
            string tag0string = CGlobalVar.ToBinaryString(dataStatus);
            string tag1string = CGlobalVar.ToBinaryString(tag0);
            string tag2string = CGlobalVar.ToBinaryString(tag1);
            // Characters 15 down to 8 of the first string fill TempError to SpeedER1, skipping 13,
            // which goes to LowTemp. The second string fills SpeedER2 to SpeedOpen, and the third
            // fills TimeOpen, Running and PressOpen. DataStatus is written as '0' here, while
            // WriteStateData takes it from the payload.
            sql = String.Format("UPDATE `5125-devstatetable` Set TempError='{0}', HighTemp='{1}', AidTempError='{2}',AidTemp='{3}',PressError='{4}',Press='{5}',SpeedER1='{6}',SpeedER2='{7}',SpeedER3='{8}', SpeedER4='{9}', SpeedER5='{10}', SpeedER6='{11}',TouchError='{12}',TempOpen='{13}',SpeedOpen='{14}',TimeOpen='{15}',Running='{16}' ,PressOpen='{17}', DataStatus='0' , LowTemp='{18}' where ProductID='{19}'",
                 tag0string[15],
                 tag0string[14],
                 tag0string[12],
                 tag0string[11],
                 tag0string[10],
                 tag0string[9],
                 tag0string[8],
                 tag1string[15],
                 tag1string[14],
                 tag1string[13],
                 tag1string[12],
                 tag1string[11],
                 tag1string[10],
                 tag1string[9],
                 tag1string[8],
                 tag2string[15],
                 tag2string[14],
                 tag2string[13],
                 tag0string[13],
                 SqlText(ProductID));
            return sql;
        }

     
        /// <summary>
        /// 是否有配置信息下发
        /// </summary>
        /// <returns></returns>
        public bool IsUpdateConfig()
        {
            // Follows the most recent frame through initFlag, so it turns back to false after a
            // rejected frame.
            if(!IsWriteConfigFinished&&initFlag == 1)
                return true;
            return false ;
        }



        public int GetSpeedSettingProtocol(byte iStationID, short speedVal, byte[] pOutData)
        {
            int count = 0;
            // Uses the same single-register write layout as GetTempSettingProtocol, aimed at
            // register 0x000F.
            pOutData[0] = iStationID;
            pOutData[1] = 0x06;
            pOutData[2] = 0x00;
            pOutData[3] = 0x0F;
            pOutData[4] = (byte)(speedVal >> 8);
            pOutData[5] = (byte)(speedVal & 0xff);
            byte[] crcBuf = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = crcBuf[0];
            pOutData[7] = crcBuf[1];
            count = 8;
            return count;
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, int iTimeType, byte[] pOutData)
        {
            int count = 0;
            pOutData[0] = iStationID;
            pOutData[1] = 0x06;
            // Type 1 selects register 0x0010 and type 2 register 0x0011; any other type leaves
            // bytes 2 and 3 as they already were in pOutData.
            if (iTimeType == 1)
            {
                pOutData[2] = 0x00;
                pOutData[3] = 0x10;
            }
            else if (iTimeType == 2)
            {
                pOutData[2] = 0x00;
                pOutData[3] = 0x11;
            }
            pOutData[4] = (byte)(timeVal >> 8);
            pOutData[5] = (byte)(timeVal & 0xff);
            byte[] crcBuf = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = crcBuf[0];
            pOutData[7] = crcBuf[1];
            count = 8;
            return count;
        }

        public int GetStateCtrlProtocol(byte iStationID, byte funCode, byte Addr0, byte Addr1, byte StateNum, byte flag, byte[] pOutData)
        {
            int count = 0;
            // Builds a 10-byte frame: station, the caller's function code and address bytes, a
            // quantity whose high byte is fixed at 0 (so StateNum caps it at 255), a byte count of
            // 1 and flag as the single data byte. A CRC over the first 8 bytes follows.
            pOutData[0] = iStationID;
            pOutData[1] = funCode;
            pOutData[2] = Addr0;
            pOutData[3] = Addr1;
            pOutData[4] = 0x00;
            pOutData[5] = StateNum;
            pOutData[6] = 0x01;
            pOutData[7] = flag;
            byte[] crcBuf = CGlobalVar.CRC_16(pOutData, 8);
            pOutData[8] = crcBuf[0];
            pOutData[9] = crcBuf[1];
            count = 10;
            return count;
        }

        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            int count = 0;
            // Builds a general 8-byte request in which the caller chooses function code and start
            // address, and num is split high byte first, e.g. 16 gives 0x00 0x10.
            pOutData[0] = iStationID;
            pOutData[1] = funCode;
            pOutData[2] = startAddr0;
            pOutData[3] = startAddr1;
            pOutData[4] = (byte)(num >> 8);
            pOutData[5] = (byte)(num & 0xff);
            byte[] crcBuf = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = crcBuf[0];
            pOutData[7] = crcBuf[1];
            count = 8;
            return count;
        }

        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            string result = "";
            // Serializes a FetchDataBean with Json.NET, taking usrid from CommonInterface.UserID;
            // the three GetCloud* methods differ only in msgtype.
            FetchDataBean bean = new FetchDataBean();
            bean.devid = ProductID;
            bean.msgtype = "5125C";
            bean.usrid = CommonInterface.UserID;
            result = JsonConvert.SerializeObject(bean);
            return result;
        }

        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            string result = "";
            FetchDataBean bean = new FetchDataBean();
            bean.devid = ProductID;
            bean.msgtype = "5125R";
            bean.usrid = CommonInterface.UserID;
            result = JsonConvert.SerializeObject(bean);


            return result;
        }

        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            string result = "";
            FetchDataBean bean = new FetchDataBean();
            bean.devid = ProductID;
            bean.msgtype = "5125S";
            bean.usrid = CommonInterface.UserID;
            result = JsonConvert.SerializeObject(bean);
            return result;
        }

        public string WriteConfigData(String result, string productID)
        {
         string sql = "";
            try
            {
                // Expects an object with status "0" and a non-empty data array, and reads only
                // data[0]. A missing key makes ToString throw on null; that, malformed JSON or a
                // non-object root all end in the empty catch and return an empty string.
                JObject o = (JObject)JsonConvert.DeserializeObject(result);
                if (o != null)
                {
                    if (o["status"].ToString().Equals("0"))
                    {
                        int count = o["data"].Count();
                    ////确保有数据
                        if (count > 0)
                        {
                           // Each short key maps to one column, e.g. PU to PressUnit and MaxWD to
                           // MaxTempVal, and each value is quote-doubled so it stays inside its
                           // literal.
                           sql = String.Format("UPDATE [5125-devconfigtable] SET PressUnit='{0}', PressMultipleBit='{1}', MaxTempVal='{2}',MinTempVal='{3}',MaxSpeedVal='{4}',MinSpeedVal='{5}',DispDataType='{6}', ShowPress='{7}' WHERE  ProductID='{8}'",                           
                                       SqlText(o["data"][0]["PU"].ToString()),
                                       SqlText(o["data"][0]["PMB"].ToString()),
                                       SqlText(o["data"][0]["MaxWD"].ToString()),
                                       SqlText(o["data"][0]["MinWD"].ToString()),
                                       SqlText(o["data"][0]["MaxSV"].ToString()),
                                       SqlText(o["data"][0]["MinSV"].ToString()),
                                       SqlText(o["data"][0]["DT"].ToString()),
                                       SqlText(o["data"][0]["SP"].ToString()),
                                       SqlText(productID));
                        }
                    }
                }
            }
            catch
            {
            }
            return sql;
        }

        /// <summary>
        /// 解析云平台下发实时报文
        /// </summary>
        /// <param name="result">接收的结果</param>
        /// <param name="productID">产品ID</param>
        /// <returns></returns>
        public string WriteRealData(String result, string productID)
        {
            string sql = "";
            try
            {
                JObject o = (JObject)JsonConvert.DeserializeObject(result);
                if (o != null)
                {
                    if (o["status"].ToString().Equals("0"))
                    {
                        int count = o["data"].Count();
                        ////确保有数据
                        if (count > 0)
                        {
                            // UpdateTime takes the payload's UT value instead of the local clock
                            // that GetRealDataSQLFromData uses. The status and data checks and the
                            // empty-string fallback match WriteConfigData.
                            sql = String.Format("UPDATE [5125-realdatatable] SET PressVal='{0}', TempVal='{1}', SpeedVal='{2}',TempVal2='{3}',TempSettingVal='{4}', SpeedSettingVal='{5}', TimerVal='{6}',TimerSettingVal='{7}',UpdateTime='{8}' WHERE  ProductID='{9}'",
                                       SqlText(o["data"][0]["PV"].ToString()),
                                       SqlText(o["data"][0]["TV"].ToString()),
                                       SqlText(o["data"][0]["SV"].ToString()),
                                       SqlText(o["data"][0]["TV2"].ToString()),
                                       SqlText(o["data"][0]["TSV"].ToString()),
                                       SqlText(o["data"][0]["SSV"].ToString()),
                                       SqlText(o["data"][0]["TTV"].ToString()),
                                       SqlText(o["data"][0]["TTSV"].ToString()),
                                       SqlText(o["data"][0]["UT"].ToString()),
                                       SqlText(productID));
                        }
                    }
                }
            }
            catch
            {

            }
            return sql;
        }
        /// <summary>
        /// 解析云平台下发状态报文
        /// </summary>
        /// <param name="result">接收的结果</param>
        /// <param name="productID">产品ID</param>
        /// <returns></returns>
        public string WriteStateData(String result, string productID)
        {
            string sql = "";
            try
            {
                JObject o = (JObject)JsonConvert.DeserializeObject(result);
                if (o != null)
                {
                    if (o["status"].ToString().Equals("0"))
                    {
                        int count = o["data"].Count();
                        ////确保有数据
                        if (count > 0)
                        {
                            // DataStatus comes from the NCS key here, whereas
                            // GetWarningSQLFromData writes '0'; the column list otherwise matches
                            // that method's statement.
                            sql = String.Format("UPDATE `5125-devstatetable` Set TempError='{0}', HighTemp='{1}', AidTempError='{2}',AidTemp='{3}',PressError='{4}',Press='{5}',SpeedER1='{6}',SpeedER2='{7}',SpeedER3='{8}', SpeedER4='{9}', SpeedER5='{10}', SpeedER6='{11}',TouchError='{12}',TempOpen='{13}',SpeedOpen='{14}',TimeOpen='{15}',Running='{16}' ,PressOpen='{17}', DataStatus='{18}' , LowTemp='{19}' where ProductID='{20}'",
                                SqlText(o["data"][0]["TE"].ToString()),
                                SqlText(o["data"][0]["HT"].ToString()),
                                SqlText(o["data"][0]["ATE"].ToString()),
                                SqlText(o["data"][0]["AT"].ToString()),
                                SqlText(o["data"][0]["PE"].ToString()),
                                SqlText(o["data"][0]["PS"].ToString()),
                                SqlText(o["data"][0]["SER1"].ToString()),
                                SqlText(o["data"][0]["SER2"].ToString()),
                                SqlText(o["data"][0]["SER3"].ToString()),
                                SqlText(o["data"][0]["SER4"].ToString()),
                                SqlText(o["data"][0]["SER5"].ToString()),
                                SqlText(o["data"][0]["SER6"].ToString()),
                                SqlText(o["data"][0]["THE"].ToString()),
                                SqlText(o["data"][0]["TMO"].ToString()),
                                SqlText(o["data"][0]["SDO"].ToString()),
                                SqlText(o["data"][0]["TEO"].ToString()),
                                SqlText(o["data"][0]["RS"].ToString()),
                                SqlText(o["data"][0]["PSO"].ToString()),
                                SqlText(o["data"][0]["NCS"].ToString()),
                                SqlText(o["data"][0]["UT"].ToString()),
                                SqlText(productID));
                        }
                    }


                }
            }
            catch
            {

            }
            return sql;
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            // Returns an empty string for any input.
            return "";
        }
    }
}

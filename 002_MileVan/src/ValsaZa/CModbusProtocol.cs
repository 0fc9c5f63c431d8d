/*
 * Builds 8-byte Modbus RTU read requests, read coils (0x01) and read holding registers (0x03),
 * into a caller-supplied buffer and returns the frame length.
 */
namespace ValsaZa
{
    /// <summary>
    /// Modbus RTU 读命令组包
    /// </summary>
    public class CModbusProtocol
    {
        /// <summary>
        /// 读线圈 0x01
        /// </summary>
        public static int GetProtocol0x01(byte iStationID, byte startAddr0, byte startAddr1, byte num, ref byte[] pOutData)
        {
            return GetReadProtocol(iStationID, 0x01, startAddr0, startAddr1, num, pOutData);
        }

        /// <summary>
        /// 读保持寄存器 0x03
        /// </summary>
        public static int GetProtocol0x03(byte iStationID, byte startAddr0, byte startAddr1, byte num, ref byte[] pOutData)
        {
            return GetReadProtocol(iStationID, 0x03, startAddr0, startAddr1, num, pOutData);
        }

        /// <summary>
        /// pOutData needs at least 8 bytes, and the count's high byte is fixed at 0, so at most 255
        /// items can be requested. Station 1, function 3, address 00 00 and count 1 give 01 03 00
        /// 00 00 01 84 0A.
        /// </summary>
        private static int GetReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, byte num, byte[] pOutData)
        {
            pOutData[0] = iStationID;
            pOutData[1] = funCode;
            pOutData[2] = startAddr0;
            pOutData[3] = startAddr1;
            pOutData[4] = 0;
            pOutData[5] = num;
            byte[] temp = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = temp[0];
            pOutData[7] = temp[1];
            return 8;
        }
    }
}

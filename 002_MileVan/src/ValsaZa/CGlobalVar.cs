/*
 * Gathers stateless static helpers: mapping a four-digit product code to a new protocol object,
 * computing the Modbus CRC-16 that frames serial requests, and formatting a short as a
 * 16-character bit string or a byte buffer as spaced hex text.
 */
using System;
using log4net;
using MileVan.ProductProtocol;
using ValsaZa.ProductProtocol;

namespace ValsaZa
{
    public class CGlobalVar
    {
        /// <summary>
        /// Shares the logger of MileVan.CommonUtils rather than creating its own.
        /// </summary>
        public static readonly ILog log = MileVan.CommonUtils.log;

        /// <summary>
        /// 根据产品类型码获取产品协议
        /// </summary>
        public static IProductProtocol GetProtocolTypeFromGaugeCode(string gaugeCode)
        {
            // Each call returns a new protocol instance. Codes 4352 and 4355 both get the HWHS
            // protocol, and any code not listed, including null, yields null, so callers must
            // check the result.
            switch (gaugeCode)
            {
                case "0256": return new PCDProductProtocol();
                case "0257": return new SHHProductProtocol();
                case "0273": return new SHRHProductProtocol();
                case "4353": return new YPXProductProtocol();
                case "5125": return new FYFProductProtocol();
                case "5377": return new LHRHProductProtocol();
                case "4352":
                case "4355": return new HWHSProductProtocol();
                case "4354": return new PACHBProductProtocol();
                case "4608": return new CO2HWProductProtocol();
                case "5122": return new YCProductProtocol();
                case "4609": return new TCRHPProductProtocol();
                case "0048": return new UAPKProductProtocol();
                case "5248": return new YJSDProductProtocol();
                case "0258": return new PCDD9000ProductProtocol();
                case "0272": return new PRD9000ProductProtocol();
                case "0274": return new PRHPProductProtocol();
                case "5126": return new P1406ProductProtocol();
                case "0276": return new P0276ProductProtocol();
                case "4610": return new P4610ProductProtocol();
                case "4866": return new P4866ProductProtocol();
                case "0275": return new P0275ProductProtocol();
                case "5129": return new P5129ProductProtocol();
                case "5130": return new P5130ProductProtocol();
                case "4611": return new P4611ProductProtocol();
                default: return null;
            }
        }

        /// <summary>
        /// Modbus CRC16校验，低字节在前
        /// </summary>
        public static byte[] CRC_16(byte[] data, int iLen)
        {
            // Standard Modbus CRC: start at 0xFFFF, XOR each byte in, then shift eight times,
            // folding in 0xA001 whenever the bit shifted out was 1; the ASCII text 123456789 gives
            // 0x4B37.
            ushort crc = 0xFFFF;
            for (int i = 0; i < iLen; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            // Low byte first, so 0x4B37 comes back as {0x37, 0x4B}.
            return new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }

        /// <summary>
        /// 转换为16位二进制字符串，[15]为最低位
        /// </summary>
        public static string ToBinaryString(short value)
        {
            // Negative values come out as their 16-bit two's complement, and 5 gives
            // 0000000000000101, with bit 0 at index 15.
            return Convert.ToString(value, 2).PadLeft(16, '0');
        }

        public static string byteToHexStr(byte[] bytes, int iLen)
        {
            // Null input gives an empty string, and {0x01, 0xAB} gives "01 AB " with a trailing
            // space.
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < iLen; i++)
                    returnStr += bytes[i].ToString("X2") + " ";
            }
            return returnStr;
        }
    }
}

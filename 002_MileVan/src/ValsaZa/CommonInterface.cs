using ValsaZa.Model;
using System;
using System.Collections.Generic;

namespace ValsaZa
{
    /// <summary>
    /// Holds process-wide state as static members, so every part of the program reads and writes
    /// the same values and nothing resets them except an explicit assignment. Nothing here locks,
    /// so writes from different threads are not coordinated. The ServerIP property and the SERVERIP
    /// field are separate members: assigning one never changes the other, and only SERVERIP has a
    /// starting value. Until a reply assigns them, LocalCMType and DBType stay 0, which the
    /// comments list as type0 and the fully defined storage format. AllDeviceName,
    /// AllDeviceProductID and lstMainDevData start as null, so readers must check for null before
    /// using them. The login permission flags are kept as strings, so callers must compare their
    /// text rather than test them as booleans.
    /// </summary>
    public class CommonInterface
    {

        #region 主窗体属性
        /// <summary>
        /// 主窗体对象
        /// </summary>
        public static object MainWindowPtr { get; set; }
        /// <summary>
        /// 程序启动时间
        /// </summary>
        public static DateTime StartRunTime { get; set; }
        #endregion

        #region 读取WHCM型参数
        /// <summary>
        /// 5.2.6 上位机界面回复READ_WHCM_PARA_CMD0（0x71）
        /// 本地CM类型
        /// CMQ--type0
        /// CM-D--type1
        /// 主机和5组从机CM类型这个参数从
        /// </summary>
        public static int LocalCMType { set; get; }
        #endregion

        #region 读取Version型参数
        /// <summary>
        /// 5.2.6 上位机界面回复READ_VERSION_CMD (0x72)／CMD_V0(0x74)
        /// 数据库类型
        /// 0 全定义数据存储格式
        /// 1 全字符型
        /// </summary>
        public static int DBType { set; get; }
        #endregion

        /// <summary>
        /// 服务器IP
        /// </summary>
        public static string ServerIP { set; get; }
        /// <summary>
        /// 服务器IP
        /// </summary>
        public static string SERVERIP = "203.0.113.10";

        #region 登录系统 LOGIN_SYSTEM_CMD (0x01)
        /// <summary>
        /// 登录用户ID
        /// </summary>
        public static string LoginUser { set; get; }
        /// <summary>
        /// 登录用户相关者ID
        /// </summary>
        public static string RelativeUserID { set; get; }
        /// <summary>
        /// 用户账户是否激活
        /// </summary>
        public static string IsActiveAccount { set; get; }
        /// <summary>
        /// 登录用户PASS
        /// </summary>
        public static string LoginPass { set; get; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        public static string UserName { set; get; }
        /// <summary>
        /// 用户身份号
        /// </summary>
        public static string UserID { set; get; }
        /// <summary>
        /// 用户部门
        /// </summary>
        public static string UserPart { set; get; }
        /// <summary>
        /// 本次登录时间
        /// </summary>
        public static string LoginOnTime { set; get; }
        /// <summary>
        /// 本次离开时间
        /// </summary>
        public static string LoginOffTime { set; get; }
        /// <summary>
        /// 账户权限等级
        /// </summary>
        public static string UserLevel { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :用户所属部门和级别设定权限
        /// </summary>
        public static string bUserPart { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :设备控制控制命令
        /// </summary>
        public static string bDevCtrl { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :用户管理所有用户
        /// </summary>
        public static string bUserManage { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :修改设备参数
        /// </summary>
        public static string bModifyPara { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :访问历史数据曲线
        /// </summary>
        public static string bHistoryData { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :设备管理相应的用户
        /// </summary>
        public static string bDevManage { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :设备信息查询
        /// </summary>
        public static string bQueryDev { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :数据导出
        /// </summary>
        public static string bDataExport { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :异常报警查询
        /// </summary>
        public static string bQueryWarning { set; get; }
        /// <summary>
        /// 账户权限-系统功能模块 :日志查询
        /// </summary>
        public static string bQueryLogs { set; get; }
        #endregion


        #region 参数设置使用

        /// <summary>
        /// 所有产品名称
        /// </summary>
        public static List<string> AllDeviceName { set; get; }
        /// <summary>
        /// 所有产品名称对应的产品ID
        /// </summary>
        public static List<string> AllDeviceProductID { set; get; }
        /// <summary>
        /// 5.2.6 上位机界面回复READ_VERSION_CMD (0x72)／CMD_V0(0x74)
        /// 语言:中文，英文，俄文等等
        /// </summary>
        public static string language = "中文";
        /// <summary>
        /// 设备列表选中告警时传递
        /// </summary>
        public static List<DeviceStatusDataModel> lstMainDevData { set; get; }
        #endregion

    }
}

/*
 * Loads a binary .dat recording of instrument data, finds the framed records in it, works out the
 * device type from the first data frame, and shows and exports those records through the product
 * view made for that type. btnLoadData_Click clears the views and starts loadDataTask on a worker
 * thread, which calls SetDataViewTable once, AddDataToTable for each data frame, then
 * UpdateDataItem and SwitchDataDisplay. SwitchDataDisplay gathers records into mDataView through
 * the HistoryDataReceive delegate and hands them to the chart. Selection changes and the language
 * switch share m_filePath, mProdcutID and bLoadDataFinished, and run only once a load has
 * finished. Log files open in a separate window instead.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System.Threading;
using ValsaZa;
using ElsaRa.ProductView;
using ValsaZa.ProductView;
using MileVan.ProductView;

namespace MileVan
{
    public partial class MainWindow : MetroWindow
    {
        private string m_filePath = "";     // 选中的查看文件路径
        private string m_devNum = "";       // 设备唯一标识

        private CLocalDataManager mLocalDB = null;

        /// <summary>
        /// Read from bytes 6 and 7 of the first decoded frame as a big-endian number and shown as
        /// four decimal digits. For example, bytes 0x11 0x00 give 4352, which becomes "4352". That
        /// four-digit text is the key used by every switch in this window.
        /// </summary>
        private short devCode = 0;      // 产品类型

        /// <summary>
        /// Built as "&lt;devCode 0000&gt;-&lt;m_devNum&gt;-&lt;station 00&gt;", for example
        /// "4352-001122334455-05". btnExportData_Click splits it at '-' and uses the first part to
        /// choose the view to export.
        /// </summary>
        private string mProdcutID = "";

        /// <summary>
        /// Cleared when loadDataTask starts and set again only after a load succeeds. While it is
        /// false, combo selection changes are ignored and a language switch does not reload the
        /// file, so events raised while the combo is being refilled cannot redraw the chart
        /// mid-load.
        /// </summary>
        private bool bLoadDataFinished = false;

        /// <summary>
        /// Points at HistoryDataReceive. Each product view gets it as dgtDataSource, so DataModel
        /// records the view passes through it end up in mDataView.
        /// </summary>
        public HDataReceiveDelegate dgtHDataProc = null;

        /// <summary>
        /// One instance per supported device code. Refresh replaces all of these fields with new
        /// instances, so any reference taken earlier, such as mpHData.Content, still points at the
        /// old instance until SetDataViewTable assigns it again.
        /// </summary>
        private SHHHDataView mSHHHDataView = new SHHHDataView();                        // 热电偶液体温度表-液体
        private SHRHDataView mSHRHDataView = new SHRHDataView();                        // 热电偶液体温度表-环境
        private YPXHDataView mYPXHDataView = new YPXHDataView();                        // 液位仪
        private FYFHDataView mFYFHDataView = new FYFHDataView();                        // 防雨仪
        private LHRHHDataView mLHRHDataView = new LHRHHDataView();                      // 雷达物位计
        private HWHSHDataView mHWHSHDataView = new HWHSHDataView();                     // 恒温恒湿计
        private PACHBHDataView mPACHBHDataView = new PACHBHDataView();                  // 压差仪
        private CO2HDataView mCO2HDataView = new CO2HDataView();                        // CO2
        private YCHDataView mYCHDataView = new YCHDataView();                           // 蒸发器
        private TCRHPHDataView mTCRHPHDataView = new TCRHPHDataView();                  // 探测仪
        private UAPKHDataView mUAPKHDataView = new UAPKHDataView();                     // 精密温度计
        private PCDHDataView mPCDHDataView = new PCDHDataView();                        // 自动浮标式面板陆上温度计
        private YJSDHDataView mYJSDHDataView = new YJSDHDataView();                     // 雨晶色计
        private PCDD9000HDataView mPCDD9000HDataView = new PCDD9000HDataView();         // 自动浮标式面板海洋温度计
        private PRD9000HDataView mPRD9000HDataView = new PRD9000HDataView();            // 多层温度计
        private PRHPHDataView mPRHPHDataView = new PRHPHDataView();                     // 温度探头
        private P1406HDataView mP1406HDataView = new P1406HDataView();                  // 水文要素/海流要素测量装置，
        private P0276HDataView mP0276HDataView = new P0276HDataView();                  // 海气界面温度测量/三角学骨架仪器
        private P4610HDataView mP4610HDataView = new P4610HDataView();                  // 温湿气压测量装置
        private P4866HDataView mP4866HDataView = new P4866HDataView();                  // 石英热管压力仪
        private P0275HDataView mP0275HDataView = new P0275HDataView();                  // 液体海面温度测量装置-万向海盐净化(船）
        private P5129HDataView mP5129HDataView = new P5129HDataView();                  // 单舷海流剖面仪(船）
        private P5130HDataView mP5130HDataView = new P5130HDataView();                  // 双舷海流剖面仪(船）
        private P4611HDataView mP4611HDataView = new P4611HDataView();                  // 风传感器(船)       

        string strDevType = "";
        /// <summary>
        /// Chart data for the series picked in cbxDataType. It is cleared at the start of a load
        /// and before each SwitchDataDisplay, filled through HistoryDataReceive, then passed to
        /// sciChart.UpdateDataSource.
        /// </summary>
        private ObservableCollection<DataModel> mDataView = new ObservableCollection<DataModel>();

        public MainWindow()
        {
            InitializeComponent();


            // 获取语言设置
            IniFileClass.IniFile ini = new IniFileClass.IniFile(AppDomain.CurrentDomain.BaseDirectory + "\\lang.ini");
            // Any value other than "0" selects English in SetLanguage, so a missing or unexpected
            // entry falls back to English.
            string langType = ini.IniReadValue("LANG", "Type");
            SetLanguage(langType);

            // An empty string comes back when no PCI Ethernet adapter is found, and then product
            // IDs carry an empty middle part, such as "4352--05".
            m_devNum = GetMacAddressByNetworkInformation();// 获取设备唯一标识

            // A failure to create or connect the local database only raises a message box. The
            // window still opens, but mpHData starts without content and dgtHDataProc stays null
            // if the exception happened before it was assigned.
            try
            {
                mLocalDB = new CLocalDataManager();	// 本地数据库连接对象
                mLocalDB.Connect("127.0.0.1");

                // The CO2 view is shown as the placeholder until a file is loaded and
                // SetDataViewTable puts in the view that matches the device.
                mpHData.Content = mCO2HDataView;

                dgtHDataProc = new HDataReceiveDelegate(HistoryDataReceive);
            }
            catch
            {
                // The check uses CommonInterface.language, which SetLanguage set just above, so
                // the message follows the language read from lang.ini.
                if (CommonInterface.language.Equals("英文"))
                    MessageBox.Show("Lack of system environments, the software may not function properly");
                else
                    MessageBox.Show("系统环境缺失,软件无法正常运行");
            }
        }

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="languageType"></param>
        private void SetLanguage(string languageType)
        {
            // "0" loads the zh-cn dictionary and sets the button text to "中文", so the button shows
            // the current language rather than the one it switches to. ChangleLanguage relies on
            // that text to decide which way to switch.
            if (languageType.Equals("0"))
            {
                btnChangeLanguage.Content = "中文";

                // The merged dictionaries are copied into a list first, so the search is not
                // affected when the same collection is changed by the Remove and Add below.
                List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
                foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
                {
                    dictionaryList.Add(dictionary);
                }

                CommonInterface.language = "中文";
                string requestedCulture = "language\\zh-cn.xaml";
                var resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
                // Removing the dictionary and adding it back moves it to the end of
                // MergedDictionaries. WPF resolves a key from the last merged dictionary that has
                // it, so the chosen language's strings override the other language's.
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
            else
            {
                btnChangeLanguage.Content = "English";

                List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
                foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
                {
                    dictionaryList.Add(dictionary);
                }

                // The Chinese word for English is stored here, and the rest of the window compares
                // CommonInterface.language against that exact string to pick English texts.
                CommonInterface.language = "英文";
                string requestedCulture = "language\\en-us.xaml";
                var resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }

        }

        /// <summary>
        /// Flips the stored language in lang.ini, applies it, rebuilds the product views, and
        /// restarts the load so the new views show the file again. For example, while the button
        /// shows "中文", a click writes "1" and switches to English.
        /// </summary>
        private void ChangleLanguage(object sender, RoutedEventArgs e)
        {
            if(btnChangeLanguage.Content.Equals("中文"))
            {
                IniFileClass.IniFile ini = new IniFileClass.IniFile(AppDomain.CurrentDomain.BaseDirectory + "\\lang.ini");
                ini.IniWriteValue("LANG", "Type", "1");
                SetLanguage("1");
            }
            else
            {
                IniFileClass.IniFile ini = new IniFileClass.IniFile(AppDomain.CurrentDomain.BaseDirectory + "\\lang.ini");
                ini.IniWriteValue("LANG", "Type", "0");
                SetLanguage("0");
            }

            // Refresh must run before the reload thread starts, because loadDataTask places the
            // current view fields into mpHData and fills them with records.
            Refresh();
            // 新界面为空，重新加载已打开的数据文件
            if (bLoadDataFinished && !(m_filePath.Contains("LOG") || m_filePath.Contains("log") || m_filePath.Contains("Log")))
                new Thread(new ThreadStart(loadDataTask)).Start();
        }

        /// <summary>
        /// 刷新界面，按下换按语言按钮时重新生成产品界面（重置控件的内容）
        /// </summary>
        private void Refresh()
        {
            mSHHHDataView = new SHHHDataView();
            mSHRHDataView = new SHRHDataView();
            mYPXHDataView = new YPXHDataView();
            mFYFHDataView = new FYFHDataView();
            mLHRHDataView = new LHRHHDataView();
            mHWHSHDataView = new HWHSHDataView();
            mPACHBHDataView = new PACHBHDataView();
            mCO2HDataView = new CO2HDataView();
            mYCHDataView = new YCHDataView();
            mTCRHPHDataView = new TCRHPHDataView();
            mUAPKHDataView = new UAPKHDataView();
            mPCDHDataView = new PCDHDataView();
            mYJSDHDataView = new YJSDHDataView();
            mPCDD9000HDataView = new PCDD9000HDataView();
            mPRD9000HDataView = new PRD9000HDataView();
            mPRHPHDataView = new PRHPHDataView();
            mP1406HDataView = new P1406HDataView();

            mP0276HDataView = new P0276HDataView();
            mP4610HDataView = new P4610HDataView();
            mP4866HDataView = new P4866HDataView();
            mP0275HDataView = new P0275HDataView();
            mP5129HDataView = new P5129HDataView();
            mP5130HDataView = new P5130HDataView();
            mP4611HDataView = new P4611HDataView();
        }

        /// <summary>
        /// 获取网卡mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddressByNetworkInformation()
        {
            // 网卡注册表位置
            string gKeyName = @"SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\";
            // Stays empty unless an adapter passes every check below. Any exception from
            // enumerating adapters or reading the registry is swallowed, and the method returns
            // whatever was found so far.
            string macAddress = string.Empty;

            try
            {
                NetworkInterface[] nic = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in nic)
                {
                    // Only Ethernet adapters that report a non-empty physical address are
                    // considered. Wireless and virtual types with other interface types are
                    // skipped.
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
                        ni.GetPhysicalAddress().ToString().Length != 0)
                    {
                        // Each adapter's Connection key sits under the network class key, named by
                        // its interface Id. A missing key means OpenSubKey returns null and the
                        // adapter is skipped.
                        string rk = gKeyName + ni.Id + @"\Connection";
                        Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(rk, false);
                        if (regKey != null)
                        {
                            // 区分PCI网卡
                            string pnpInstanceID = regKey.GetValue("PnpInstanceID", "").ToString();
                            int mediaSubType = Convert.ToInt32(regKey.GetValue("MediaSubType", 0));
                            // A PnpInstanceID that begins with "PCI" marks a physical bus adapter.
                            // The first such adapter wins because of the break, and
                            // PhysicalAddress.ToString gives its address as hex digits with no
                            // separators, for example "001122334455".
                            if (pnpInstanceID.Length > 3 &&
                                pnpInstanceID.Substring(0, 3) == "PCI")
                            {
                                macAddress = ni.GetPhysicalAddress().ToString();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return macAddress;
        }

        /// <summary>
        /// 将byte数组转换为字符串方法
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="iLen"></param>
        /// <returns></returns>
        public string byteToHexStr(byte[] bytes, int iLen)
        { 
            // Each of the first iLen bytes becomes two uppercase hex digits plus a space. For
            // example, {0x03, 0x0A} with iLen 2 gives "03 0A ". A null array gives "". iLen must
            // not exceed bytes.Length, or indexing throws.
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < iLen; i++)
                {
                    returnStr += bytes[i].ToString("X2") + " ";
                }
            }
            return returnStr;
        }

        /// <summary>
        /// 历史数据回调函数
        /// </summary>
        /// <param name="mHData"></param>
        /// <param name="state"></param>
        public void HistoryDataReceive(DataModel mHData, int state)
        {
            // Can be called from the worker thread during SwitchDataDisplay. Records are only
            // appended here, and the caller clears the collection first.
            mDataView.Add(mHData);
        }

        /// <summary>
        /// Only device "5248" is handled. The combo list depends on the view's IsShowTemp, so
        /// loadDataTask calls this after every record has been added. It returns the first list
        /// entry as the default data name, or "" for any other device so that the caller keeps its
        /// earlier name.
        /// </summary>
        private string UpdateDataItem(string devCode)
        {
            string strRes = "";

            if (devCode.Equals("5248"))
            {
                // Dispatcher.Invoke runs synchronously on the UI thread, so strRes is already set
                // when the method returns.
                cbxDataType.Dispatcher.Invoke(new Action(() =>
                {
                    cbxDataType.Items.Clear();
                    if (CommonInterface.language.Equals("中文"))
                    {
                        strRes = "速度";
                        if (!mYJSDHDataView.IsShowTemp)
                            cbxDataType.Items.Add("速度");
                        else
                        {
                            cbxDataType.Items.Add("速度");
                            cbxDataType.Items.Add("温度");
                        }
                    }
                    else
                    {
                        strRes = "Speed";
                        if (!mYJSDHDataView.IsShowTemp)
                        {
                            cbxDataType.Items.Add("Speed");
                        }
                        else
                        {
                            cbxDataType.Items.Add("Speed");
                            cbxDataType.Items.Add("Temperature");
                        }
                    }

                    cbxDataType.SelectedIndex = 0;
                }));
            }

            return strRes;
        }

        /// <summary>
        /// 设置数据表格
        /// </summary>
        /// <param name="iStationID"></param>
        /// <param name="devCode"></param>
        private string SetDataViewTable(byte iStationID, string devCode)
        {
            // The Chinese default name. Branches that only fill a Chinese list leave it as is,
            // while the English branches overwrite it with the English name. It must match the
            // first combo entry, because SwitchDataDisplay receives it directly after the load.
            string strRes = "温度";

            // Each known device code fills cbxDataType with the data names its view can plot,
            // selects the first one, and places the matching view in mpHData with the station byte
            // and the data delegate. Unknown codes fall through, leaving the previous combo items
            // and view in place.
            switch (devCode)
            {
                case "0256":    // 一体式自动储罐液体温度计-海洋
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                        }

                        // Setting SelectedIndex raises cbxDataType_SelectionChanged, but
                        // bLoadDataFinished is still false during a load, so the event does
                        // nothing.
                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mPCDHDataView;
                        mPCDHDataView.iStationID = iStationID;
                        mPCDHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0257":    // 热电阻液体温度表-液体温度
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            cbxDataType.Items.Add("Temperature");
                            strRes = "Temperature";
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mSHHHDataView;
                        mSHHHDataView.iStationID = iStationID;
                        mSHHHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0273":   // 热电阻液体温度表-环境温度
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mSHRHDataView;
                        mSHRHDataView.iStationID = iStationID;
                        mSHRHDataView.dgtDataSource = dgtHDataProc;
                    }));

                    break;
                // No data-name list is built for this code, so cbxDataType keeps whatever an
                // earlier load left in it, and the returned name stays "温度".
                case "4353":
                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mYPXHDataView;
                        mYPXHDataView.iStationID = iStationID;
                        mYPXHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                // Only the content is switched: this view receives neither the station ID nor the
                // delegate, and SwitchDataDisplay has no case for 5125, so no chart update follows
                // for it.
                case "5125":
                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mFYFHDataView;
                    }));
                    break;
                // As with 4353, the combo is left untouched and only the view is set up.
                case "5377":
                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mLHRHDataView;
                        mLHRHDataView.iStationID = iStationID;
                        mLHRHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                // Codes 4352 and 4355 share mHWHSHDataView. AddDataToTable, SwitchDataDisplay and
                // export all treat the two codes the same way.
                case "4352":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("湿度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Humidity");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mHWHSHDataView;
                        mHWHSHDataView.iStationID = iStationID;
                        mHWHSHDataView.dgtDataSource = dgtHDataProc;
                    }));

                    break;
                case "4355":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("湿度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Humidity");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mHWHSHDataView;
                        mHWHSHDataView.iStationID = iStationID;
                        mHWHSHDataView.dgtDataSource = dgtHDataProc;
                    }));

                    break;
                case "4354":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("湿度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Humidity");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mPACHBHDataView;
                        mPACHBHDataView.iStationID = iStationID;
                        mPACHBHDataView.dgtDataSource = dgtHDataProc;
                    }));

                    break;
                case "4608":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("CO2浓度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("CO2 Density");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mCO2HDataView;
                        mCO2HDataView.iStationID = iStationID;
                        mCO2HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "5122":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("电机转速");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Motor Speed");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mYCHDataView;
                        mYCHDataView.iStationID = iStationID;
                        mYCHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "4609":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("湿度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Humidity");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mTCRHPHDataView;
                        mTCRHPHDataView.iStationID = iStationID;
                        mTCRHPHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0048":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                        }
                        cbxDataType.SelectedIndex = 0;
                    }));
                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mUAPKHDataView;
                        mUAPKHDataView.iStationID = iStationID;
                        mUAPKHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                // Only the view is placed here. The combo for this code is filled later by
                // UpdateDataItem, once the records have set the view's IsShowTemp flag.
                case "5248":
                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mYJSDHDataView;
                        mYJSDHDataView.iStationID = iStationID;
                        mYJSDHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0258":    // 自动浮标式面板海温度计-CTD
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            cbxDataType.Items.Add("Temperature");
                            strRes = "Temperature";
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mPCDD9000HDataView;
                        mPCDD9000HDataView.iStationID = iStationID;
                        mPCDD9000HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0272":    // 多层温度计-CTD
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            cbxDataType.Items.Add("Temperature");
                            strRes = "Temperature";
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mPRD9000HDataView;
                        mPRD9000HDataView.iStationID = iStationID;
                        mPRD9000HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0274":    // 温度探头-CTD
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            cbxDataType.Items.Add("Temperature");
                            strRes = "Temperature";
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mPRHPHDataView;
                        mPRHPHDataView.iStationID = iStationID;
                        mPRHPHDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                // Three series are offered, so strRes must stay equal to the first item added,
                // "温度" or "Temperature".
                case "5126":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("速度");
                            cbxDataType.Items.Add("保护温度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Speed");
                            cbxDataType.Items.Add("ProtectedTemp");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP1406HDataView;
                        mP1406HDataView.iStationID = iStationID;
                        mP1406HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0276":        // 海气界面温度测量/三角学骨架仪器
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                            cbxDataType.Items.Add("温度");
                        else
                        {
                            cbxDataType.Items.Add("Temperature");
                            strRes = "Temperature";
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP0276HDataView;
                        mP0276HDataView.iStationID = iStationID;
                        mP0276HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "4610":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            strRes = "温度";
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("CO2");
                            cbxDataType.Items.Add("O2");
                            cbxDataType.Items.Add("湿度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("CO2");
                            cbxDataType.Items.Add("O2");
                            cbxDataType.Items.Add("Humidity");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP4610HDataView;
                        mP4610HDataView.iStationID = iStationID;
                        mP4610HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                // The first series is named "温度1"/"Temperature1" rather than the plain temperature
                // name, so strRes is set in both language branches to keep it equal to item 0.
                case "4866":
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            strRes = "温度1";
                            cbxDataType.Items.Add("温度1");
                            cbxDataType.Items.Add("温度2");
                            cbxDataType.Items.Add("压力");
                        }
                        else
                        {
                            strRes = "Temperature1";
                            cbxDataType.Items.Add("Temperature1");
                            cbxDataType.Items.Add("Temperature2");
                            cbxDataType.Items.Add("PressVal");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP4866HDataView;
                        mP4866HDataView.iStationID = iStationID;
                        mP4866HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "0275":        // 液体海面温度测量装置-万向海盐净化(船）
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            strRes = "温度";
                            cbxDataType.Items.Add("温度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP0275HDataView;
                        mP0275HDataView.iStationID = iStationID;
                        mP0275HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "5129":    // 单舷海流剖面仪(船）
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("速度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Speed");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP5129HDataView;
                        mP5129HDataView.iStationID = iStationID;
                        mP5129HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "5130":        // 双舷海流剖面仪(船）
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("速度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("Speed");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP5130HDataView;
                        mP5130HDataView.iStationID = iStationID;
                        mP5130HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                case "4611":        // 风传感器(船)
                    cbxDataType.Dispatcher.Invoke(new Action(() =>
                    {
                        cbxDataType.Items.Clear();
                        if (CommonInterface.language.Equals("中文"))
                        {
                            cbxDataType.Items.Add("温度");
                            cbxDataType.Items.Add("CO2");
                            cbxDataType.Items.Add("O2");
                            cbxDataType.Items.Add("湿度");
                        }
                        else
                        {
                            strRes = "Temperature";
                            cbxDataType.Items.Add("Temperature");
                            cbxDataType.Items.Add("CO2");
                            cbxDataType.Items.Add("O2");
                            cbxDataType.Items.Add("Humidity");
                        }

                        cbxDataType.SelectedIndex = 0;
                    }));

                    mpHData.Dispatcher.Invoke(new Action(() =>
                    {
                        mpHData.Content = mP4611HDataView;
                        mP4611HDataView.iStationID = iStationID;
                        mP4611HDataView.dgtDataSource = dgtHDataProc;
                    }));
                    break;
                // For an unrecognised code, the method returns "温度" without changing the combo or
                // the view.
                default: break;
            }

            return strRes;
        }

        /// <summary>
        /// 给数据View添加数据记录
        /// </summary>
        /// <param name="devCode"></param>
        /// <param name="_objectData"></param>
        private void AddDataToTable(string devCode, object _objectData)
        {
            // Sends one decoded record to the view for its device code. The record is whatever
            // object the protocol returned, and each view is expected to accept it as its own
            // record type. Codes not listed are dropped silently.
            switch (devCode)
            {
                case "0256":
                    mPCDHDataView.AddData(_objectData);
                    break;
                case "0257":
                    mSHHHDataView.AddData(_objectData);
                    break;
                case "0273":
                    mSHRHDataView.AddData(_objectData);
                    break;
                case "4353":
                    mYPXHDataView.AddData(_objectData);
                    break;
                case "5125":
                    mFYFHDataView.AddData(_objectData);
                    break;
                case "5377":
                    mLHRHDataView.AddData(_objectData);
                    break;
                case "4354":
                    mPACHBHDataView.AddData(_objectData);
                    break;
                case "4352":
                    mHWHSHDataView.AddData(_objectData);
                    break;
                case "5122":
                    mYCHDataView.AddData(_objectData);
                    break;
                case "4608":
                    mCO2HDataView.AddData(_objectData);
                    break;
                case "4355":
                    mHWHSHDataView.AddData(_objectData);
                    break;
                case "4609":
                    mTCRHPHDataView.AddData(_objectData);
                    break;
                case "0048":
                    mUAPKHDataView.AddData(_objectData);
                    break;
                case "5248":
                    mYJSDHDataView.AddData(_objectData);
                    break;
                case "0258":
                    mPCDD9000HDataView.AddData(_objectData);
                    break;
                case "0272":
                    mPRD9000HDataView.AddData(_objectData);
                    break;
                case "0274":
                    mPRHPHDataView.AddData(_objectData);
                    break;
                case "5126":
                    mP1406HDataView.AddData(_objectData);
                    break;
                case "0276":
                    mP0276HDataView.AddData(_objectData);
                    break;
                case "4610":
                    mP4610HDataView.AddData(_objectData);
                    break;
                case "4866":
                    mP4866HDataView.AddData(_objectData);
                    break;
                case "0275":
                    mP0275HDataView.AddData(_objectData);
                    break;
                case "5129":
                    mP5129HDataView.AddData(_objectData);
                    break;
                case "5130":
                    mP5130HDataView.AddData(_objectData);
                    break;
                case "4611":
                    mP4611HDataView.AddData(_objectData);
                    break;

            }
        }

        public void loadDataTask()
        {
            // Reset before anything else, so a selection change during this load does not call
            // SwitchDataDisplay on half-filled views.
            bLoadDataFinished = false;
            mDataView.Clear();
            IProductProtocol mIProtocol = null;
            BinaryReader reader = null;
            try
            {
                // FileShare.Read lets other readers open the file while it is being scanned. A
                // missing or locked file throws into the catch below, which reports the error.
                reader = new BinaryReader(new FileStream(m_filePath, FileMode.Open, FileAccess.Read, FileShare.Read));
                reader.BaseStream.Seek(0, SeekOrigin.Begin);

                // The file is read in 1 MiB blocks, and frames may span two blocks because j,
                // buff, bBegin, iLen and bTemp live outside the read loop. bTemp holds one frame
                // without its two sync bytes.
                byte[] buffer = new byte[1024 * 1024];
                byte[] bTemp = new byte[1024];
                byte[] buff = new byte[4];

                // j counts the bytes in the 4-byte search window buff, bBegin tells whether a
                // frame is being collected, and iLen is the number of bytes stored in bTemp so
                // far.
                int j = 0;
                bool bBegin = false;
                int iLen = 0;
                gdLoading.Dispatcher.Invoke(new Action(() =>
                {
                    gdLoading.Visibility = Visibility.Visible;                      //开启加载中提示
                }));

                // bInitTable and bInitDataView make the table reset and the view setup happen only
                // for the first frame that triggers them. Every later frame reuses devCode,
                // mProdcutID and strDevType from that first frame.
                bool bInitTable = false;
                bool bInitDataView = false;
                bool bUpdateDataItem = false;
                // Stays "0000" if the file has no usable frame. UpdateDataItem then returns "",
                // and SwitchDataDisplay takes its default branch, so the chart is left alone.
                string strDevType = "0000";
                string strDataName = "温度";
                while (true)
                {
                    // A return of 0 means end of file. The inner loop then does nothing, and the
                    // check after it breaks out. A frame still incomplete at that point is
                    // discarded.
                    int readLength = reader.Read(buffer, 0, 1024 * 1024);
                    for (int i = 0; i < readLength; i++)
                    {
                        if (bBegin == false)
                        {
                            buff[j] = buffer[i];
                            j++;
                            // A frame start is two 0xFC bytes, a third byte below 0x20, and a
                            // fourth byte of 0x03, 0x44 or 0x01. The third and fourth bytes are
                            // kept as bTemp[0] (station) and bTemp[1] (frame type), so the frame
                            // length rules below count from the station byte.
                            if (j == 4)
                            {
                                if (buff[0] == 0xFC && buff[1] == 0xFC && buff[2]<0x20 && buff[3] == 0x03)
                                {
                                    j = 0;
                                    bBegin = true;
                                    bTemp[0] = buff[2];
                                    bTemp[1] = buff[3];
                                    iLen = 2;
                                }
                                else if (buff[0] == 0xFC && buff[1] == 0xFC && buff[2]<0x20 && buff[3] == 0x44)
                                {
                                    j = 0;
                                    bBegin = true;
                                    bTemp[0] = buff[2];
                                    bTemp[1] = buff[3];
                                    iLen = 2;
                                }
                                else if (buff[0] == 0xFC && buff[1] == 0xFC && buff[2]<0x20 && buff[3] == 0x01)
                                {
                                    j = 0;
                                    bBegin = true;
                                    bTemp[0] = buff[2];
                                    bTemp[1] = buff[3];
                                    iLen = 2;
                                }
                                else
                                {
                                    // No match: the window slides left by one byte and j becomes
                                    // 3, so the next input byte is tested as a new fourth byte.
                                    // For example, FC FC FC 05 is rejected, then becomes FC FC 05
                                    // and waits for one more byte.
                                    buff[0] = buff[1];
                                    buff[1] = buff[2];
                                    buff[2] = buff[3];
                                    buff[3] = 0;
                                    j = 3;
                                    iLen = 0;
                                }
                            }
                        }
                        else
                        {
                            bTemp[iLen] = buffer[i];
                            iLen++;
                            // For type 0x03 the length is only known once bTemp[10] has arrived,
                            // which is why iLen > 11 is required. The frame ends when iLen equals
                            // bTemp[10] + 13. For example, bTemp[10] = 20 completes the frame at
                            // 33 bytes, and the largest value, 255, gives 268, well inside bTemp.
                            if ((bTemp[1] == 0x03) && (iLen > 11))
                            {
                                if (iLen == (bTemp[10] + 13))
                                {
                                    #region 3号数据

                                    if (!bInitTable)
                                    {
                                        // The device code is bTemp[6] * 256 + bTemp[7]. For
                                        // example, 0x12 and 0x00 give 4608, shown as "4608".
                                        // bTemp[0] becomes the two-digit suffix of the product ID,
                                        // so station 5 gives "...-05".
                                        devCode = (short)((bTemp[6] << 8) + bTemp[7]);
                                        mProdcutID = string.Format("{0}-{1}-{2}", devCode.ToString("0000"), m_devNum, bTemp[0].ToString("00"));

                                        // The product's history table is dropped and created again
                                        // from the create statement for this device code, so each
                                        // load starts from an empty table. This happens only when
                                        // a 0x03 frame comes first or later, never for 0x44
                                        // frames.
                                        string sql = string.Format("DROP TABLE [{0}-hdtable]", mProdcutID);
                                        mLocalDB.ExecSQLState(sql);

                                        sql = CLocalDBhelper.GetHDataCreateSQL(devCode.ToString("0000"), mProdcutID);
                                        mLocalDB.ExecSQLState(sql);

                                        bInitTable = true;
                                    }

                                    if (!bInitDataView)
                                    {
                                        devCode = (short)((bTemp[6] << 8) + bTemp[7]);
                                        mProdcutID = string.Format("{0}-{1}-{2}", devCode.ToString("0000"), m_devNum, bTemp[0].ToString("00"));
                                        strDevType = devCode.ToString("0000");

                                        tbDevCode.Dispatcher.Invoke(new Action(() =>
                                        {
                                            tbDevCode.Text = devCode.ToString("0000");
                                        }));

                                        // Runs once. The returned name is the default series that
                                        // SwitchDataDisplay plots when the load ends, unless
                                        // UpdateDataItem replaces it.
                                        strDataName = SetDataViewTable(bTemp[0], strDevType);         // 设置并记录显示项

                                        bInitDataView = true;
                                    }

                                    // The protocol is chosen once from the first device code and
                                    // reused for every later frame in the file.
                                    if (mIProtocol == null)
                                        mIProtocol = CGlobalVar.GetProtocolTypeFromGaugeCode(devCode.ToString("0000"));

                                    // bTemp and iLen describe exactly one frame, starting at the
                                    // station byte. The protocol turns them into a record object
                                    // tagged with mProdcutID.
                                    object objectData = mIProtocol.GetRealDataSQLFromData(bTemp, iLen, mProdcutID);
                                    
                                    // ※添加数据记录
                                    AddDataToTable(strDevType, objectData);

                                    // Resetting iLen and bBegin makes the next byte go back into
                                    // the 4-byte search window. j is already 0 from when this
                                    // frame started.
                                    iLen = 0;
                                    bBegin = false;
                                    #endregion
                                }
                            }
                            else if ((bTemp[1] == 0x44) && (iLen == 18))
                            {
                                if (!bInitDataView)
                                {
                                    devCode = (short)((bTemp[6] << 8) + bTemp[7]);
                                    mProdcutID = string.Format("{0}-{1}-{2}", devCode.ToString("0000"), m_devNum, bTemp[0].ToString("00"));
                                    strDevType = devCode.ToString("0000");

                                    tbDevCode.Dispatcher.Invoke(new Action(() =>
                                    {
                                        tbDevCode.Text = devCode.ToString("0000");
                                    }));

                                    strDataName = SetDataViewTable(bTemp[0], strDevType);         // 设置并记录显示项

                                    bInitDataView = true;
                                }

                                if (mIProtocol == null)
                                    mIProtocol = CGlobalVar.GetProtocolTypeFromGaugeCode(devCode.ToString("0000"));

                                object objectData = mIProtocol.GetRealDataSQLFromData(bTemp, iLen, mProdcutID);

                                // ※添加数据记录
                                AddDataToTable(strDevType, objectData);

                                iLen = 0;
                                bBegin = false;
                            }
                            else if ((bTemp[1] == 0x01) && (iLen > 3))
                            {
                                if (iLen == (bTemp[2] + 5))
                                {
                                    string s = byteToHexStr(bTemp, iLen);
                                    CommonUtils.log.Debug(s);
                                    iLen = 0;
                                    bBegin = false;
                                }
                            }
                        }
                    }
                    if (readLength <= 0)
                    {
                        break;
                    }
                }

                // Runs after the whole file has been read, so views whose data names depend on
                // their records, such as 5248, already hold every record when the combo is built.
                if(!bUpdateDataItem)
                {
                    string strRes = UpdateDataItem(strDevType);
                    if (!strRes.Equals(""))
                        strDataName = strRes;

                    bUpdateDataItem = true;
                }

                // Plots the default series on this worker thread. The views take part through the
                // delegate, and only the chart update is marshalled to the UI thread.
                SwitchDataDisplay(strDevType, strDataName);

                // Set before the overlay is hidden, so any combo selection made after the overlay
                // disappears redraws the chart.
                bLoadDataFinished = true;
                gdLoading.Dispatcher.Invoke(new Action(() =>
                {
                    gdLoading.Visibility = Visibility.Hidden;                       //关闭加载中提示
                }));
                
            }
            catch (Exception ex)
            {
                // On failure bLoadDataFinished stays false, so later combo changes and language
                // switches do nothing until a new load succeeds. The message box is shown on the
                // UI thread inside the same Invoke.
                gdLoading.Dispatcher.Invoke(new Action(() =>
                {
                    gdLoading.Visibility = Visibility.Hidden;                       //关闭加载中提示
                    if (CommonInterface.language.Equals("英文"))
                        MessageBox.Show("Load failed: " + ex.Message);
                    else
                        MessageBox.Show("数据加载失败: " + ex.Message);
                }));
            }
            finally
            {
                // Closing the BinaryReader also closes the FileStream it wraps, so the file is
                // released on both the success and error paths.
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// A path that contains "LOG", "log" or "Log" opens LoadLogWindow modally instead of being
        /// parsed. Any other .dat file clears the views and starts loadDataTask on a new thread.
        /// </summary>
        private void btnLoadData_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "打开文件";
            openFileDialog.Filter = "数据文件|*.dat";
            if (openFileDialog.ShowDialog() == true)
            {
                // The path is kept in m_filePath because both loadDataTask and ChangleLanguage
                // read it later.
                m_filePath = openFileDialog.FileName;
                
                tbFilePath.Text = m_filePath;
                CommonUtils.log.Debug("打开文件:" + m_filePath);

                if (m_filePath.Contains("LOG") || m_filePath.Contains("log") || m_filePath.Contains("Log"))
                {
                    
                    LoadLogWindow wnd = new LoadLogWindow(m_filePath);
                    wnd.ShowDialog();
                }
                else
                {
                    // The record lists are cleared on the UI thread before the worker starts
                    // adding records, so a new file does not add to the previous file's records.
                    ClearData();

                    if (m_filePath != "")
                    {
                        Thread thRecordQuery = new Thread(new ThreadStart(loadDataTask));
                        thRecordQuery.Start();
                    }                        
                }
            }
        }

        private void btnExportData_Click(object sender, RoutedEventArgs e)
        {
            // An empty device name is replaced with "default" in the text box itself, and that
            // text goes to the view's ExportData.
            if(tbDevName.Text.Equals(""))
            {
                tbDevName.Text = "default";
            }

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.InitialDirectory = "D:\\";                          //初始目录
            dlg.Filter = "Excel|*.xls|PDF|*.pdf";			        // 文件类型
            // ShowDialog returns a nullable bool, so only an explicit false returns here.
            if (dlg.ShowDialog() == false)
            {
                return;
            }

            string path = dlg.FileName;
            if (path == "")
            {
                return;
            }

            // The view is chosen by the first '-' part of the product ID, for example "4352" from
            // "4352-001122334455-05". Before any load mProdcutID is "", which gives "", so nothing
            // is exported and no message is shown.
            string strProductID = mProdcutID;
            var strings = strProductID.Split(new char[] { '-' });

            string str = strings[0];
            try
            {
                // Each view writes the Excel or PDF output itself. Exceptions from it are caught
                // and shown in the current language rather than ending the handler.
                switch (str)
                {
                    case "0256":
                        mPCDHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "0257":
                        mSHHHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "0273":
                        mSHRHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4353":
                        mYPXHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "5125":
                        mFYFHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "5377":
                        mLHRHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4354":
                        mPACHBHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4352":
                    case "4355":
                        mHWHSHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "5122":
                        mYCHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4608":
                        mCO2HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4609":
                        mTCRHPHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "0048":
                        mUAPKHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "5248":
                        mYJSDHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "0258":
                        mPCDD9000HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "0272":
                        mPRD9000HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "0274":
                        mPRHPHDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "5126":
                        mP1406HDataView.ExportData(path, tbDevName.Text);
                        break;

                    case "0276":
                        mP0276HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4610":
                        mP4610HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4866":
                        mP4866HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "0275":
                        mP0275HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "5129":
                        mP5129HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "5130":
                        mP5130HDataView.ExportData(path, tbDevName.Text);
                        break;
                    case "4611":
                        mP4611HDataView.ExportData(path, tbDevName.Text);
                        break;
                    default:break;
                }
            }
            catch (Exception ex)
            {
                if (CommonInterface.language.Equals("英文"))
                    MessageBox.Show("Export failed: " + ex.Message);
                else
                    MessageBox.Show("数据导出失败: " + ex.Message);
            }
        }

        /// <summary>
        /// After a finished load, redraws the chart with the chosen series for the code shown in
        /// tbDevCode. Selection events raised while the combo is refilled during a load are ignored
        /// by the guard.
        /// </summary>
        private void cbxDataType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bLoadDataFinished)
                return;

            SwitchDataDisplay(tbDevCode.Text, cbxDataType.SelectedItem.ToString());
        }
        
        /// <summary>
        /// 根据数据类型，切换要显示的数据
        /// </summary>
        /// <param name="strDevType"></param>
        /// <param name="dataName"></param>
        private void SwitchDataDisplay(string strDevType, string dataName)
        {
            // Cleared first so that only the records for the newly chosen series reach the chart.
            // The default branch returns without touching the chart, leaving mDataView empty.
            mDataView.Clear();
            switch (strDevType)
            {
                case "0256":
                    mPCDHDataView.SwitchDataDisplay(dataName);
                    break;
                case "0257":
                    mSHHHDataView.SwitchDataDisplay(dataName);
                    break;
                case "0273":
                    mSHRHDataView.SwitchDataDisplay(dataName);
                    break;
                case "4354":
                    mPACHBHDataView.SwitchDataDisplay(dataName);
                    break;
                case "4352":
                case "4355":
                    mHWHSHDataView.SwitchDataDisplay(dataName);
                    break;
                case "5122":
                    mYCHDataView.SwitchDataDisplay(dataName);
                    break;
                case "4608":
                    mCO2HDataView.SwitchDataDisplay(dataName);
                    break;
                case "4609":
                    mTCRHPHDataView.SwitchDataDisplay(dataName);
                    break;
                case "5248":
                    mYJSDHDataView.SwitchDataDisplay(dataName);
                    break;
                case "0048":
                    mUAPKHDataView.SwitchDataDisplay(dataName);
                    break;
                case "0258":    // 自动浮标式面板海洋温度计
                    mPCDD9000HDataView.SwitchDataDisplay(dataName);
                    break;
                case "0272":    // 多层温度计
                    mPRD9000HDataView.SwitchDataDisplay(dataName);
                    break;
                case "0274":    // 温度探头
                    mPRHPHDataView.SwitchDataDisplay(dataName);
                    break;
                case "5126":
                    mP1406HDataView.SwitchDataDisplay(dataName);
                    break;
                case "0276":        // 海气界面温度测量/三角学骨架仪器
                    mP0276HDataView.SwitchDataDisplay(dataName);
                    break;
                case "4610":
                    mP4610HDataView.SwitchDataDisplay(dataName);
                    break;
                case "4866":    // 石英热管压力仪
                    mP4866HDataView.SwitchDataDisplay(dataName);
                    break;
                case "0275":        // 液体海面温度测量装置-万向海盐净化(船）
                    mP0275HDataView.SwitchDataDisplay(dataName);
                    break;
                case "5129":        // 单舷海流剖面仪(船）
                    mP5129HDataView.SwitchDataDisplay(dataName);
                    break;
                case "5130":        // 双舷海流剖面仪(船）
                    mP5130HDataView.SwitchDataDisplay(dataName);
                    break;
                case "4611":        // 风传感器(船)
                    mP4611HDataView.SwitchDataDisplay(dataName);
                    break;
                default:
                    return;
            }

            // The chart belongs to the UI thread, and this method is also called from
            // loadDataTask's worker thread, so the update goes through the dispatcher.
            sciChart.Dispatcher.Invoke(new Action(() =>
            {
                sciChart.UpdateDataSource(mDataView, dataName);
            }));
        }

        /// <summary>
        /// Empties the stored record lists of the listed views before a new file is loaded. Views
        /// that use lstModelData and those that use lstDataModel are cleared through their own list
        /// fields.
        /// </summary>
        private void ClearData()
        {
            mPACHBHDataView.lstModelData.Clear();
            mYCHDataView.lstModelData.Clear();
            mCO2HDataView.lstModelData.Clear();
            mTCRHPHDataView.lstModelData.Clear();
            mUAPKHDataView.lstModelData.Clear();

            mYJSDHDataView.lstModelData.Clear();
            mPCDD9000HDataView.lstModelData.Clear();

            mPRD9000HDataView.lstDataModel.Clear();
            mPRHPHDataView.lstDataModel.Clear();
            mP1406HDataView.lstDataModel.Clear();
            mP0276HDataView.lstDataModel.Clear();
            mP4610HDataView.lstDataModel.Clear();
            mP4866HDataView.lstDataModel.Clear();
            mP0275HDataView.lstDataModel.Clear();
            mP5129HDataView.lstDataModel.Clear();
            mP5130HDataView.lstDataModel.Clear();
            mP4611HDataView.lstDataModel.Clear();

        }
        
    }
}

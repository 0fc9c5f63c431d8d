/*
 * Shows recorded rows of fourteen fields for one device in a WPF grid and exports them to an .xls
 * workbook. lstYPXData, bound as the grid's ItemsSource in the constructor, is refilled by a
 * database query or appended to by AddData, and ExportData reads it. Both loading paths also
 * produce chart points. The query returns them, choosing the value column by data type, while
 * AddData pushes a temperature point through dgtDataSource before adding the row on the UI thread.
 */
using log4net;
using Microsoft.Win32;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using ValsaZa.Model;
using MileVan;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ValsaZa.ProductView
{
    /// <summary>
    /// YPXHDataView.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class YPXHDataView : UserControl
    {
        /// <summary>
        /// Bound to dataGrid, so changes must happen on the UI thread. AddData ensures this through
        /// the dispatcher; GetDataSourceFromQuery leaves it to its caller.
        /// </summary>
        public ObservableCollection<YPXDataModel> lstYPXData = new ObservableCollection<YPXDataModel>();
        private YPXDataModel mYPXDataModel = new YPXDataModel();
        public byte iStationID = 0;//查询的站号
        private List<DataModel> mDataSource = new List<DataModel>();
        
        private string mBeginTime = "";//历史查询开始时间
        private string mEndTime = "";
        
        private string tempUnit = "℃";
        private string lightUnit = "级";
        private string UVUnit = "W/m2";
        private string CO2Unit = "ppm";

        private string strDataDispType = "温度";

        //数据转发
        public HDataReceiveDelegate dgtDataSource = null;

        
        public YPXHDataView()
        {
            InitializeComponent();
            this.dataGrid.ItemsSource = lstYPXData;
        }

        /// <summary>
        /// Replaces the grid rows with the query result and returns one chart point per row. Each
        /// row needs at least 14 columns: time first, then pairs for TempVal/TempSettingVal (1,2),
        /// HumidityVal/HumiditySettingVal (3,4), LightVal/LightSettingVal (5,6), UVVal/UVSettingVal
        /// (7,8) and TimeVal/TimeSettingVal (9,10). RunMode, CurrentSection and CurrentCircle
        /// follow in 11 to 13.
        /// </summary>
        public List<DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, string strSQL, string strDataType)
        {
            // Cleared before querying, so a failed query leaves the grid empty.
            lstYPXData.Clear();
            List<DataModel> lstData = new List<DataModel>();
            List<DAQUnit> lstUnit = new List<DAQUnit>();

            lstUnit = mUserDB.QueryRecord(strSQL);

            for (int p = 0; p < lstUnit.Count; p++)
            {
                //0 time 1 value1 2 value2 3 value3
                YPXDataModel mDataModel = new YPXDataModel();
                mDataModel.UpdateTime = lstUnit[p].lstColumnIndex[0];
                mDataModel.TempVal = lstUnit[p].lstColumnIndex[1];
                mDataModel.TempSettingVal = lstUnit[p].lstColumnIndex[2];
                mDataModel.HumidityVal = lstUnit[p].lstColumnIndex[3];
                mDataModel.HumiditySettingVal = lstUnit[p].lstColumnIndex[4];
                mDataModel.LightVal = lstUnit[p].lstColumnIndex[5];
                mDataModel.LightSettingVal = lstUnit[p].lstColumnIndex[6];
                mDataModel.UVVal = lstUnit[p].lstColumnIndex[7];
                mDataModel.UVSettingVal = lstUnit[p].lstColumnIndex[8];
                mDataModel.TimeVal = lstUnit[p].lstColumnIndex[9];
                mDataModel.TimeSettingVal = lstUnit[p].lstColumnIndex[10];
                mDataModel.RunMode = lstUnit[p].lstColumnIndex[11];
                mDataModel.CurrentSection = lstUnit[p].lstColumnIndex[12];
                mDataModel.CurrentCircle = lstUnit[p].lstColumnIndex[13];


                DataModel mDraw = new DataModel();
                mDraw.Date = DateTime.Parse(lstUnit[p].lstColumnIndex[0]);
                // strDataType picks the charted column: 温度 uses 1, 湿度 3, 照度 5 and 紫外度 7. Any other
                // text leaves Value1 as DataModel's constructor set it. Example: 湿度 with column 3
                // holding 45.2 gives Value1 45.2.
                if (strDataType.Equals("温度")) 
                    mDraw.Value1 = Convert.ToDouble(lstUnit[p].lstColumnIndex[1]);
                else if (strDataType.Equals("湿度"))
                    mDraw.Value1 = Convert.ToDouble(lstUnit[p].lstColumnIndex[3]);
                else if (strDataType.Equals("照度"))
                    mDraw.Value1 = Convert.ToDouble(lstUnit[p].lstColumnIndex[5]);
                else if (strDataType.Equals("紫外度"))
                    mDraw.Value1 = Convert.ToDouble(lstUnit[p].lstColumnIndex[7]);

                // Both lists grow together after parsing, so a row whose time or chosen value
                // cannot be parsed throws before either Add and ends the load.
                lstData.Add(mDraw);
                lstYPXData.Add(mDataModel);

            }

            return lstData;
        }
        public void GetDataSourceFromQuery(string strProductID, string strBeginTime, string strEndTime, string strDataType)
        {
        }
        private void HDataQueryThread(object _object)
        {

        }


        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="filepath"></param>
        public void ExportData(string filepath, string devName)
        {
            // Writes all rows to an .xls workbook whatever the file extension, at most 60000 data
            // rows per sheet. Five rows sit above the data, so each sheet stays within the
            // 65536-row .xls limit. An empty list writes nothing, which also protects the [0] read
            // below.
            int iLen = lstYPXData.Count;
            if (iLen <= 0)
                return;


            HSSFWorkbook workbook = new HSSFWorkbook();

            //配置Excel的文件信息
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "示例仪器厂";
            workbook.DocumentSummaryInformation = dsi;

            //配置Excel的摘要信息
            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            workbook.SummaryInformation = si;

            //配置Excel的单元格样式;
            NPOI.SS.UserModel.ICellStyle contentStyle = workbook.CreateCellStyle();
            contentStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // The sheet count rounds up: 120001 rows give 120000/60000 + 1 = 3 sheets, the last
            // holding one row.
            for (int page = 0; page < (iLen - 1) / 60000 + 1; page++)
            {
                ISheet sheet = workbook.CreateSheet(devName + string.Format("第{0}页", page + 1));
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                //添加头信息
                int iRow = 0;
                IRow row = sheet.CreateRow(iRow);
                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = contentStyle;
                iRow++;
                row = sheet.CreateRow(iRow);
                row.CreateCell(0).SetCellValue("设备名称");
                row.GetCell(0).CellStyle = contentStyle;
                row.CreateCell(1).SetCellValue(devName);
                row.GetCell(1).CellStyle = contentStyle;
                row.CreateCell(4).SetCellValue("操作人");
                row.GetCell(4).CellStyle = contentStyle;
                // The operator cell is read from CommonInterface.UserID at export time, not from
                // the data.
                row.CreateCell(5).SetCellValue(CommonInterface.UserID);
                row.GetCell(5).CellStyle = contentStyle;
                iRow++;
                row = sheet.CreateRow(iRow);
                row.CreateCell(0).SetCellValue("起始时间");
                row.GetCell(0).CellStyle = contentStyle;
                sheet.AddMergedRegion(new CellRangeAddress(iRow, iRow, 1, 2));
                // These are the first and last rows of the whole list, repeated on every sheet.
                row.CreateCell(1).SetCellValue(lstYPXData[0].UpdateTime);
                row.GetCell(1).CellStyle = contentStyle;
                row.CreateCell(4).SetCellValue("结束时间");
                row.GetCell(4).CellStyle = contentStyle;
                sheet.AddMergedRegion(new CellRangeAddress(iRow, iRow, 5, 6));
                row.CreateCell(5).SetCellValue(lstYPXData[iLen - 1].UpdateTime);
                row.GetCell(5).CellStyle = contentStyle;
                // Leaves row 3 blank; titles go in row 4 and data starts at row 5.
                iRow = iRow + 2;
                //导出第一行标题
                row = sheet.CreateRow(iRow);
                // Titles are fixed text, not taken from the grid, so they must stay in step with
                // the cell order in the data loop.
                row.CreateCell(0).SetCellValue("序号");
                row.GetCell(0).CellStyle = contentStyle;
                row.CreateCell(1).SetCellValue("时间");
                row.GetCell(1).CellStyle = contentStyle;
                row.CreateCell(2).SetCellValue("温度");
                row.GetCell(2).CellStyle = contentStyle;
                row.CreateCell(3).SetCellValue("设定温度");
                row.GetCell(3).CellStyle = contentStyle;
                row.CreateCell(4).SetCellValue("湿度(%RH)");
                row.GetCell(4).CellStyle = contentStyle;
                row.CreateCell(5).SetCellValue("湿度设定(%RH)");
                row.GetCell(5).CellStyle = contentStyle;
                row.CreateCell(6).SetCellValue("照度");
                row.GetCell(6).CellStyle = contentStyle;
                row.CreateCell(7).SetCellValue("照度设定值");
                row.GetCell(7).CellStyle = contentStyle;
                row.CreateCell(8).SetCellValue("紫外度");
                row.GetCell(8).CellStyle = contentStyle;
                row.CreateCell(9).SetCellValue("UV设定值");
                row.GetCell(9).CellStyle = contentStyle;
                row.CreateCell(10).SetCellValue("计时");
                row.GetCell(10).CellStyle = contentStyle;
                row.CreateCell(11).SetCellValue("设定时长");
                row.GetCell(11).CellStyle = contentStyle;
                // Column 12, titled 周期, is filled from CurrentCircle and column 13, titled 段数,
                // from CurrentSection, the reverse of their query column order.
                row.CreateCell(12).SetCellValue("周期");
                row.GetCell(12).CellStyle = contentStyle;
                row.CreateCell(13).SetCellValue("段数");
                row.GetCell(13).CellStyle = contentStyle;


                // Rows left for this sheet, capped at 60000.
                int iRealNum = lstYPXData.Count - page * 60000;
                if (iRealNum > 60000)
                    iRealNum = 60000;
                iRow = iRow + 1;
                for (int p = 0; p < iRealNum; p++)
                {
                    row = sheet.CreateRow(iRow);
                    // Numbering continues across sheets, for example 60001 on the first row of
                    // sheet two.
                    row.CreateCell(0).SetCellValue((p + 1 + page * 60000).ToString());
                    row.GetCell(0).CellStyle = contentStyle;
                    row.CreateCell(1).SetCellValue(lstYPXData[p + page * 60000].UpdateTime);
                    row.GetCell(1).CellStyle = contentStyle;
                    row.CreateCell(2).SetCellValue(lstYPXData[p + page * 60000].TempVal);
                    row.GetCell(2).CellStyle = contentStyle;
                    row.CreateCell(3).SetCellValue(lstYPXData[p + page * 60000].TempSettingVal);
                    row.GetCell(3).CellStyle = contentStyle;
                    row.CreateCell(4).SetCellValue(lstYPXData[p + page * 60000].HumidityVal);
                    row.GetCell(4).CellStyle = contentStyle;
                    row.CreateCell(5).SetCellValue(lstYPXData[p + page * 60000].HumiditySettingVal);
                    row.GetCell(5).CellStyle = contentStyle;
                    row.CreateCell(6).SetCellValue(lstYPXData[p + page * 60000].LightVal);
                    row.GetCell(6).CellStyle = contentStyle;
                    row.CreateCell(7).SetCellValue(lstYPXData[p + page * 60000].LightSettingVal);
                    row.GetCell(7).CellStyle = contentStyle;
                    row.CreateCell(8).SetCellValue(lstYPXData[p + page * 60000].UVVal);
                    row.GetCell(8).CellStyle = contentStyle;
                    row.CreateCell(9).SetCellValue(lstYPXData[p + page * 60000].UVSettingVal);
                    row.GetCell(9).CellStyle = contentStyle;
                    row.CreateCell(10).SetCellValue(lstYPXData[p + page * 60000].TimeVal);
                    row.GetCell(10).CellStyle = contentStyle;
                    row.CreateCell(11).SetCellValue(lstYPXData[p + page * 60000].TimeSettingVal);
                    row.GetCell(11).CellStyle = contentStyle;
                    row.CreateCell(12).SetCellValue(lstYPXData[p + page * 60000].CurrentCircle);
                    row.GetCell(12).CellStyle = contentStyle;
                    row.CreateCell(13).SetCellValue(lstYPXData[p + page * 60000].CurrentSection);
                    row.GetCell(13).CellStyle = contentStyle;

                    iRow++;


                }
            }



            // Overwrites any existing file, and the using block closes it even if Write throws.
            using (FileStream stream = File.Create(filepath))
            {
                workbook.Write(stream);
            }
            workbook = null;
        }

        /// <summary>
        /// Copies all fourteen fields into a new model, forwards a temperature chart point, then
        /// adds the row. The cast throws if the argument is not a YPXDataModel, and a parse failure
        /// throws before anything is forwarded or added.
        /// </summary>
        public void AddData(object _objectData)
        {
            YPXDataModel mDataModel = new YPXDataModel();
            YPXDataModel _mYPXDataModel = (YPXDataModel)_objectData;
            mDataModel.UpdateTime = _mYPXDataModel.UpdateTime;
            mDataModel.TempVal = _mYPXDataModel.TempVal;
            mDataModel.TempSettingVal = _mYPXDataModel.TempSettingVal;
            mDataModel.HumidityVal = _mYPXDataModel.HumidityVal;
            mDataModel.HumiditySettingVal = _mYPXDataModel.HumiditySettingVal;
            mDataModel.LightVal = _mYPXDataModel.LightVal;
            mDataModel.LightSettingVal = _mYPXDataModel.LightSettingVal;
            mDataModel.UVVal = _mYPXDataModel.UVVal;
            mDataModel.UVSettingVal = _mYPXDataModel.UVSettingVal;
            mDataModel.TimeVal = _mYPXDataModel.TimeVal;
            mDataModel.TimeSettingVal = _mYPXDataModel.TimeSettingVal;
            mDataModel.RunMode = _mYPXDataModel.RunMode;
            mDataModel.CurrentSection = _mYPXDataModel.CurrentSection;
            mDataModel.CurrentCircle = _mYPXDataModel.CurrentCircle;

            DataModel dataModel = new DataModel();
            dataModel.Date = DateTime.Parse(mDataModel.UpdateTime);
            dataModel.Value1 = Convert.ToDouble(mDataModel.TempVal);
            // The callback runs on the caller's thread before the row reaches the grid, with 0 as
            // the second argument.
            if (dgtDataSource != null)
                dgtDataSource(dataModel, 0);

            // Invoke blocks the caller until the UI thread has added the row, as the bound
            // collection requires.
            dataGrid.Dispatcher.Invoke(new Action(delegate
            {
                lstYPXData.Add(mDataModel);
            }));
        }
    }
}

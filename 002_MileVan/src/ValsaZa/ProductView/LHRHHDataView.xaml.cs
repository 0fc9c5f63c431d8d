/*
 * Displays recorded temperature and timer records in a WPF grid, forwards each temperature as a
 * chart point through dgtDataSource, and writes the records to an .xls file.
 * GetDataSourceFromQuery first reads the product's device settings into mLHRHDataModel, then
 * rebuilds lstLHRHData (the grid's bound collection) from a second query and returns the chart
 * points. AddData appends live records through the Dispatcher. ExportData reads lstLHRHData to
 * build one or more sheets with fixed Chinese column labels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using ValsaZa.Model;
using MileVan;
using log4net;


using System.IO;

namespace ValsaZa.ProductView
{
    /// <summary>
    /// LHRHHDataView.xaml 的交互逻辑
    /// </summary>
    public partial class LHRHHDataView : UserControl
    {
		/// <summary>
		/// Public and bound to the grid in the constructor, so changes to it appear in the grid.
		/// ExportData takes its rows from here.
		/// </summary>
		public ObservableCollection<LHRHDataModel> lstLHRHData = new ObservableCollection<LHRHDataModel>();
      
        /// <summary>
        /// Holds the device settings that GetDataSourceFromQuery loads: temperature and time units,
        /// temperature limits and the scale multiplier.
        /// </summary>
        private LHRHDataModel mLHRHDataModel = new LHRHDataModel();
        public byte iStationID = 0;
        List<DataModel> mDataSource = new List<DataModel>();
        String mBeginTime = "";
        String mEndTime = "";


        String tempUnit = "℃";
        String lightUnit = "级";
        String TimeUnit = "min";
        String HumUnit = "%RH";

		string strDataDispType = "温度";

		public HDataReceiveDelegate dgtDataSource = null;

		public LHRHHDataView()
        {
            InitializeComponent();
            this.dataGrid.ItemsSource = lstLHRHData;
        }
        /// <summary>
        /// Uses two queries: the first loads the product's settings into mLHRHDataModel, and the
        /// second (strSQL) supplies the records shown in the grid. Chart points always take their
        /// value from column 1.
        /// </summary>
        public List<DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, String strSQL,string strDataType, string productID)
        {
			// The product ID goes into a SQL string literal with each single quote doubled, so
			// ab'c becomes 'ab''c'. A null ID is queried as "".
			string sql = String.Format("SELECT * FROM [5377-devconfigtable] WHERE ProductID='{0}'", (productID ?? "").Replace("'", "''"));
			List<DAQUnit> daqUnits = new List<DAQUnit>();
			daqUnits = mUserDB.QueryRecord(sql);
			// With no matching settings row, mLHRHDataModel keeps its earlier values and loading
			// continues.
			if (daqUnits.Count > 0)
			{
				mLHRHDataModel.TempUnit = daqUnits[0].lstColumnIndex[1];
				mLHRHDataModel.TimeUnit = daqUnits[0].lstColumnIndex[2];
				// Convert.ToInt16 throws for text that is not a whole number between -32,768 and
				// 32,767.
				mLHRHDataModel.MaxTempVal = Convert.ToInt16(daqUnits[0].lstColumnIndex[3]);
				mLHRHDataModel.MinTempVal = Convert.ToInt16(daqUnits[0].lstColumnIndex[4]);
                // Column 5 selects the multiplier: "0" gives 1, "1" gives 10, and any other value
                // gives 100.
                if (daqUnits[0].lstColumnIndex[5] == "0")
                    mLHRHDataModel.MultipleBit = 1;
                else if(daqUnits[0].lstColumnIndex[5] == "1")
                    mLHRHDataModel.MultipleBit = 10;
                else
                    mLHRHDataModel.MultipleBit = 100;
            }
            // Clear and Add act directly on the bound collection, while AddData goes through the
            // Dispatcher, so this part belongs on the UI thread.
            lstLHRHData.Clear();
            // This local list shadows the field of the same name; the points reach the caller only
            // through the return value.
            List<DataModel> mDataSource = new List<DataModel>();
            List<DAQUnit> daqUnits1 = new List<DAQUnit>();
            daqUnits1 = mUserDB.QueryRecord(strSQL);
            for (int i = 0; i < daqUnits1.Count; i++)
            {
                LHRHDataModel lHRHDataModel = new LHRHDataModel();

                // Columns 0–10 map in order to time, temperature, timer, auxiliary temperature,
                // temperature setpoint, timer setpoint, current section, current cycle, total
                // sections, total cycles and run mode. A record with fewer than 11 columns throws
                // here.
                lHRHDataModel.UpdateTime = daqUnits1[i].lstColumnIndex[0];
                lHRHDataModel.TempVal = daqUnits1[i].lstColumnIndex[1];
                lHRHDataModel.TimerVal = daqUnits1[i].lstColumnIndex[2];
                lHRHDataModel.AidTemp = daqUnits1[i].lstColumnIndex[3];
                lHRHDataModel.TempSettingVal = daqUnits1[i].lstColumnIndex[4];
                lHRHDataModel.TimerSettingVal = daqUnits1[i].lstColumnIndex[5];
                lHRHDataModel.currentSectionNum = daqUnits1[i].lstColumnIndex[6];
                lHRHDataModel.currentCircleNum= daqUnits1[i].lstColumnIndex[7];
                lHRHDataModel.totalSectionNum = daqUnits1[i].lstColumnIndex[8];
                lHRHDataModel.totalCircleNum = daqUnits1[i].lstColumnIndex[9];
                lHRHDataModel.RunMode = daqUnits1[i].lstColumnIndex[10];
                DataModel mData = new DataModel();
                // The time is parsed before the empty-temperature check, so an unreadable time
                // throws even for a record that would be skipped.
                mData.Date = DateTime.Parse(daqUnits1[i].lstColumnIndex[0]);
                // Records with an empty temperature are left out of both the chart points and the
                // grid, so the two stay aligned one to one.
                if (daqUnits1[i].lstColumnIndex[1].Equals(""))
                    continue;
				mData.Value1 = Convert.ToDouble(daqUnits1[i].lstColumnIndex[1]);
				mDataSource.Add(mData);

                lstLHRHData.Add(lHRHDataModel);
            }
            return mDataSource;
        }
        public void GetDataSourceFromQuery(String strProductID, String strBeginTime, String strEndTime, String strDataType)
        {

        }
        private void HDataQueryThread(Object _object)
        {

        }
        /// <summary>
        /// Writes the grid's records to an .xls workbook at filepath; an empty grid returns before
        /// any file is created. Each sheet has row 0 title merged over columns 0–7, row 1 device
        /// name and operator, row 2 start and end time of the whole data set, row 3 blank, row 4
        /// twelve fixed labels, and data from row 5. Sheets hold at most 60,000 records, staying
        /// below the 65,536-row .xls limit. The extension is not checked, so the bytes are .xls
        /// whatever the name.
        /// </summary>
        public void ExportData(String filepath, string devName)
        {
            int iRows = lstLHRHData.Count;
            if (iRows <= 0)
                return;
            HSSFWorkbook hssfworkbook = new HSSFWorkbook();

            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "Example Instruments Ltd.";
            hssfworkbook.DocumentSummaryInformation = dsi;

            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            // The subject is devName followed by the Chinese for "historical data".
            si.Subject = devName + "历史数据";
            hssfworkbook.SummaryInformation = si;

            // A single centered style is shared by every cell written below.
            ICellStyle style = hssfworkbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // Integer division gives 0 only for 1 to 59,999 records. Exactly 60,000 goes to the
            // paged branch, which computes 59,999 / 60,000 + 1 = 1 sheet.
            if (iRows / 60000 < 1)
            {
                ISheet sheet0 = hssfworkbook.CreateSheet(devName + string.Format("第{0}页", 1));
                sheet0.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                int row1= 0;
                var rowa1 = sheet0.CreateRow(row1);
                rowa1.CreateCell(0).SetCellValue(devName);
                rowa1.GetCell(0).CellStyle = style;

                ++row1;
                var rowb1 = sheet0.CreateRow(row1);
                // These labels are fixed Chinese strings (device name, operator, start time, end
                // time), with no language switch.
                rowb1.CreateCell(0).SetCellValue("设备名称");
                rowb1.GetCell(0).CellStyle = style;
                rowb1.CreateCell(1).SetCellValue(devName);
                rowb1.GetCell(1).CellStyle = style;

                rowb1.CreateCell(4).SetCellValue("操作人");
                rowb1.GetCell(4).CellStyle = style;
                rowb1.CreateCell(5).SetCellValue(CommonInterface.UserID);
                rowb1.GetCell(5).CellStyle = style;

                ++row1;
                var rowc1 = sheet0.CreateRow(row1);
                int rowCell1 = 0;
                rowc1.CreateCell(rowCell1).SetCellValue("起始时间");
                rowc1.GetCell(rowCell1).CellStyle = style;
                rowCell1++;
                // The start time is merged over columns 1–2; the end time below is merged over
                // columns 5–6.
                sheet0.AddMergedRegion(new CellRangeAddress(row1, row1, 1, 2));
                rowc1.CreateCell(rowCell1).SetCellValue(lstLHRHData[0].UpdateTime);
                rowc1.GetCell(rowCell1).CellStyle = style;

                rowc1.CreateCell(4).SetCellValue("结束时间");
                rowc1.GetCell(4).CellStyle = style;
                sheet0.AddMergedRegion(new CellRangeAddress(row1, row1, 5, 6));
                rowc1.CreateCell(5).SetCellValue(lstLHRHData[iRows - 1].UpdateTime);
                rowc1.GetCell(5).CellStyle = style;

                // Two increments leave row 3 empty before the label row.
                ++row1;
                row1++;

                // Twelve labels fill columns 0–11: row number, time, temperature, timer, auxiliary
                // temperature, temperature setpoint, timer setpoint, current section, current
                // cycle, total sections, total cycles, run mode. The value loop writes the same
                // order.
                var row_a1 = sheet0.CreateRow(row1);
                int row_Cell1 = 0;
                row_a1.CreateCell(row_Cell1).SetCellValue("序号");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("时间");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("温度");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("计时");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("辅温");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("温度设定值");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("计时设定值");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("当前段");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("当前周期");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("总段数");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("总周期数");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;
                row_a1.CreateCell(row_Cell1).SetCellValue("运行模式");
                row_a1.GetCell(row_Cell1).CellStyle = style;
                row_Cell1++;

                // In this branch the count is always below 60,000, so the cap never applies.
                int currentPageRows1 = lstLHRHData.Count;
                if (currentPageRows1 > 60000)
                    currentPageRows1 = 60000;
                row1++;
                for (int j = 0; j < currentPageRows1; j++)
                {
                    var row_a2 = sheet0.CreateRow(row1);
                    // currentColIndex1 walks from 0 to 11 across the row, matching the label order
                    // above; row numbers start at 1.
                    int currentColIndex1 = 0;
                    row_a2.CreateCell(currentColIndex1).SetCellValue((j + 1).ToString());
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].UpdateTime);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].TempVal);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].TimerVal);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j].AidTemp);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].TempSettingVal);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].TimerSettingVal);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].currentSectionNum);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].currentCircleNum);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].totalSectionNum);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].totalCircleNum);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row_a2.CreateCell(currentColIndex1).SetCellValue(lstLHRHData[j ].RunMode);
                    row_a2.GetCell(currentColIndex1).CellStyle = style;
                    currentColIndex1++;
                    row1++;
                }
            }
            else
            {
                // Ceiling division: 150,000 records give 149,999 / 60,000 + 1 = 3 sheets, holding
                // 60,000, 60,000 and 30,000 records.
                int iSheets = (iRows - 1) / 60000+1;
                for (int i = 0; i < iSheets; i++)
                {
                    // The sheet name is devName plus the Chinese page marker with i+1, so names
                    // stay distinct across sheets.
                    ISheet sheet1 = hssfworkbook.CreateSheet(devName + string.Format("第{0}页", i + 1));
                    sheet1.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                    int row = 0;
                    var rowa = sheet1.CreateRow(row);
                    rowa.CreateCell(0).SetCellValue(devName);
                    rowa.GetCell(0).CellStyle = style;

                    ++row;
                    var rowb = sheet1.CreateRow(row);
                    rowb.CreateCell(0).SetCellValue("设备名称");
                    rowb.GetCell(0).CellStyle = style;
                    rowb.CreateCell(1).SetCellValue(devName);
                    rowb.GetCell(1).CellStyle = style;

                    rowb.CreateCell(4).SetCellValue("操作人");
                    rowb.GetCell(4).CellStyle = style;
                    rowb.CreateCell(5).SetCellValue(CommonInterface.UserID);
                    rowb.GetCell(5).CellStyle = style;

                    ++row;
                    var rowc = sheet1.CreateRow(row);
                    int rowCell = 0;
                    rowc.CreateCell(rowCell).SetCellValue("起始时间");
                    rowc.GetCell(rowCell).CellStyle = style;
                    rowCell++;
                    sheet1.AddMergedRegion(new CellRangeAddress(row, row, 1, 2));
                    rowc.CreateCell(rowCell).SetCellValue(lstLHRHData[0].UpdateTime);
                    rowc.GetCell(rowCell).CellStyle = style;

                    rowc.CreateCell(4).SetCellValue("结束时间");
                    rowc.GetCell(4).CellStyle = style;
                    sheet1.AddMergedRegion(new CellRangeAddress(row, row, 5, 6));
                    // Every sheet repeats the first and last UpdateTime of the whole data set, not
                    // of its own slice.
                    rowc.CreateCell(5).SetCellValue(lstLHRHData[iRows - 1].UpdateTime);
                    rowc.GetCell(5).CellStyle = style;

                    ++row;
                    row++;

                    var row_a = sheet1.CreateRow(row);
                    int row_Cell = 0;
                    row_a.CreateCell(row_Cell).SetCellValue("序号");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("时间");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("温度");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("计时");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("辅温");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("温度设定值");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("计时设定值");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("当前段");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("当前周期");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("总段数");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("总周期数");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;
                    row_a.CreateCell(row_Cell).SetCellValue("运行模式");
                    row_a.GetCell(row_Cell).CellStyle = style;
                    row_Cell++;

                    // Records left after the earlier sheets, capped at 60,000; j + i * 60,000
                    // indexes into the full list.
                    int currentPageRows = lstLHRHData.Count - i * 60000;
                    if (currentPageRows > 60000)
                        currentPageRows = 60000;
                    row++;
                    for (int j = 0; j < currentPageRows; j++)
                    {
                        var row_aa = sheet1.CreateRow(row);
                        int currentColIndex = 0;
                        // Numbering runs on across sheets, so the first row of sheet 2 is 60,001.
                        row_aa.CreateCell(currentColIndex).SetCellValue((j+1+i*60000).ToString());
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].UpdateTime);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].TempVal);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].TimerVal);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].AidTemp);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].TempSettingVal);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].TimerSettingVal);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].currentSectionNum);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].currentCircleNum);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].totalSectionNum);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].totalCircleNum);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row_aa.CreateCell(currentColIndex).SetCellValue(lstLHRHData[j + i * 60000].RunMode);
                        row_aa.GetCell(currentColIndex).CellStyle = style;
                        currentColIndex++;
                        row++;
                    }
                }
            }
            // File.Create replaces any existing file; the workbook lives only in memory until this
            // write.
            using (FileStream file = System.IO.File.Create(filepath))
            {
                hssfworkbook.Write(file);
            }
            hssfworkbook = null;
        }

        /// <summary>
        /// Takes one live record passed as object; anything other than an LHRHDataModel throws
        /// InvalidCastException. It copies the fields into a new instance, using ToString to turn
        /// the section, cycle and run-mode properties into the string fields that the grid and
        /// ExportData read. It then sends the temperature to dgtDataSource and adds the copy to the
        /// grid.
        /// </summary>
        internal void AddData(object _objectData)
        {
            LHRHDataModel lHRHDataModel = new LHRHDataModel();
            LHRHDataModel _mLHRHDataModel = (LHRHDataModel)_objectData;
            lHRHDataModel.UpdateTime = _mLHRHDataModel.UpdateTime;
            lHRHDataModel.TempVal = _mLHRHDataModel.TempVal;
            lHRHDataModel.TimerVal = _mLHRHDataModel.TimerVal;
            lHRHDataModel.AidTemp = _mLHRHDataModel.AidTemp;
            lHRHDataModel.TempSettingVal = _mLHRHDataModel.TempSettingVal;
            lHRHDataModel.TimerSettingVal = _mLHRHDataModel.TimerSettingVal;
            lHRHDataModel.currentSectionNum = _mLHRHDataModel.CurrentSectionNum.ToString();
            lHRHDataModel.currentCircleNum = _mLHRHDataModel.CurrentCicleNum.ToString();
            lHRHDataModel.totalSectionNum = _mLHRHDataModel.TotalSectionNum.ToString();
            lHRHDataModel.totalCircleNum = _mLHRHDataModel.TotalCicleNum.ToString();
            lHRHDataModel.RunMode = _mLHRHDataModel.iRunMode.ToString();

            DataModel mData = new DataModel();
            mData.Date = DateTime.Parse(lHRHDataModel.UpdateTime);
            mData.Value1 = Convert.ToDouble(lHRHDataModel.TempVal);
            if (dgtDataSource != null)
                dgtDataSource(mData, 0);

            // Dispatcher.Invoke blocks until the add has run on the grid's UI thread. A caller on
            // a background thread therefore returns only after the row is in lstLHRHData.
            this.dataGrid.Dispatcher.Invoke(new Action(delegate
            {
                lstLHRHData.Add(lHRHDataModel);
            }));
        }
    }
}

/*
 * Shows a device's pressure, temperature and speed history in a WPF grid and exports it to .xls.
 * GetDataSourceFromQuery first reads the product's config row to decide whether the pressure
 * column is shown, then fills lstFYFData from the given SQL and returns chart points for one
 * chosen quantity. The same flag, kept in bShowPressItem, decides whether ExportData writes a
 * pressure column, so the export follows the most recent query. AddData appends live records on
 * the UI thread.
 */
namespace ValsaZa.ProductView
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using NPOI.HPSF;
    using NPOI.HSSF.UserModel;
    using NPOI.POIFS.FileSystem;
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;
    using NPOI.Util;
    using ValsaZa;
    using MileVan;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using ValsaZa.Model;

    public partial class FYFHDataView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// "1" means the pressure column is shown and exported, and any other value hides it; it
        /// keeps its last value when a product has no config row.
        /// </summary>
        private string bShowPressItem = "0";
        /// <summary>
        /// Grid ItemsSource: the query refills it, ExportData reads it, and AddData appends to it
        /// through the Dispatcher.
        /// </summary>
        public ObservableCollection<FYFDataModel> lstFYFData = new ObservableCollection<FYFDataModel>();
        private FYFDataModel mFYFDataModel = new FYFDataModel();
        public byte iStationID = 0;

        public FYFHDataView()
        {
            this.InitializeComponent();
            this.dataGrid.ItemsSource = lstFYFData;
        }

        /// <summary>
        /// Reads the pressure flag, sets the column's visibility, then clears and refills the grid
        /// from strSQL, which runs as given. The returned list holds one point per record, in
        /// record order.
        /// </summary>
        public List<DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, string strSQL, string strDataType, string productID)
        {
            // Single quotes in productID are doubled so the value stays inside the SQL literal; a
            // null productID becomes an empty string.
            string cmd = string.Format("SELECT * FROM [5125-devconfigtable] WHERE ProductID='{0}'", (productID ?? "").Replace("'", "''"));
            List<DAQUnit> config = new List<DAQUnit>();
            config = mUserDB.QueryRecord(cmd);
            if (config.Count > 0)
            {
                // Column 8 of the first config row supplies the flag; any further rows are
                // ignored.
                this.bShowPressItem = config[0].lstColumnIndex[8];
            }
            if (this.bShowPressItem.Equals("1"))
            {
                this.colPressItem.Visibility = Visibility.Visible;
            }
            else
            {
                this.colPressItem.Visibility = Visibility.Collapsed;
            }
            this.lstFYFData.Clear();
            List<DataModel> dataList = new List<DataModel>();
            List<DAQUnit> records = new List<DAQUnit>();
            records = mUserDB.QueryRecord(strSQL);
            // Column 0 is the time and columns 1–8 are readings and settings; the chart value is
            // column 1 for "压力", 2 for "温度", 3 for "速度", and left at its default otherwise. A
            // malformed time or number throws and leaves the rows added so far in the grid.
            for (int i = 0; i < records.Count; i++)
            {
                FYFDataModel item = new FYFDataModel();
                item.UpdateTime = records[i].lstColumnIndex[0];
                item.PressVal = records[i].lstColumnIndex[1];
                item.TempVal = records[i].lstColumnIndex[2];
                item.SpeedVal = records[i].lstColumnIndex[3];
                item.TempVal2 = records[i].lstColumnIndex[4];
                item.TempSettingVal = records[i].lstColumnIndex[5];
                item.SpeedSettingVal = records[i].lstColumnIndex[6];
                item.TimerVal = records[i].lstColumnIndex[7];
                item.TimerSettingVal = records[i].lstColumnIndex[8];
                DataModel point = new DataModel();
                point.Date = DateTime.Parse(records[i].lstColumnIndex[0]);
                if (strDataType.Equals("压力"))
                {
                    point.Value1 = Convert.ToDouble(records[i].lstColumnIndex[1]);
                }
                else if (strDataType.Equals("温度"))
                {
                    point.Value1 = Convert.ToDouble(records[i].lstColumnIndex[2]);
                }
                else if (strDataType.Equals("速度"))
                {
                    point.Value1 = Convert.ToDouble(records[i].lstColumnIndex[3]);
                }
                dataList.Add(point);
                this.lstFYFData.Add(item);
            }
            return dataList;
        }

        /// <summary>
        /// Writes lstFYFData to a single-sheet .xls whatever the path's extension, and does nothing
        /// when the list is empty. Labels are fixed Chinese text whatever the UI language. Row 0
        /// has the title merged over columns 0–7, row 1 device name and operator, row 2 start and
        /// end times, row 3 is blank, row 4 holds headers, and data starts at row 5.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int count = this.lstFYFData.Count;
            if (count > 0)
            {
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet(devName);
                DocumentSummaryInformation documentSummaryInformation = PropertySetFactory.CreateDocumentSummaryInformation();
                documentSummaryInformation.Company = "示例仪器厂";
                workbook.DocumentSummaryInformation = documentSummaryInformation;
                SummaryInformation summaryInformation = PropertySetFactory.CreateSummaryInformation();
                summaryInformation.Subject = devName + "历史数据";
                workbook.SummaryInformation = summaryInformation;
                ICellStyle cellStyle = workbook.CreateCellStyle();
                cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                int rowIndex = 0;
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(rowIndex);
                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = cellStyle;
                rowIndex++;
                row = sheet.CreateRow(rowIndex);
                row.CreateCell(0).SetCellValue("设备名称");
                row.GetCell(0).CellStyle = cellStyle;
                row.CreateCell(1).SetCellValue(devName);
                row.GetCell(1).CellStyle = cellStyle;
                row.CreateCell(4).SetCellValue("操作人");
                row.GetCell(4).CellStyle = cellStyle;
                row.CreateCell(5).SetCellValue(CommonInterface.UserID);
                row.GetCell(5).CellStyle = cellStyle;
                rowIndex++;
                row = sheet.CreateRow(rowIndex);
                row.CreateCell(0).SetCellValue("起始时间");
                row.GetCell(0).CellStyle = cellStyle;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 1, 2));
                row.CreateCell(1).SetCellValue(this.lstFYFData[0].UpdateTime);
                row.GetCell(1).CellStyle = cellStyle;
                row.CreateCell(4).SetCellValue("结束时间");
                row.GetCell(4).CellStyle = cellStyle;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 5, 6));
                row.CreateCell(5).SetCellValue(this.lstFYFData[count - 1].UpdateTime);
                row.GetCell(5).CellStyle = cellStyle;
                rowIndex += 2;
                row = sheet.CreateRow(rowIndex);
                // index walks across columns, so the optional pressure column shifts everything
                // after it: with the flag "1" the headers use columns 0–9 and "温度" lands in column
                // 3; otherwise they use columns 0–8 and "温度" lands in column 2.
                int index = 0;
                row.CreateCell(index).SetCellValue("序号");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                row.CreateCell(index).SetCellValue("时间");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                if (this.bShowPressItem.Equals("1"))
                {
                    row.CreateCell(index).SetCellValue("压力");
                    row.GetCell(index).CellStyle = cellStyle;
                    index++;
                }
                row.CreateCell(index).SetCellValue("温度");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                row.CreateCell(index).SetCellValue("速度");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                row.CreateCell(index).SetCellValue("炉温");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                row.CreateCell(index).SetCellValue("温度设定值");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                row.CreateCell(index).SetCellValue("速度设定值");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                row.CreateCell(index).SetCellValue("计时");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                row.CreateCell(index).SetCellValue("计时设定值");
                row.GetCell(index).CellStyle = cellStyle;
                index++;
                rowIndex++;
                // Data cells follow the same order and the same flag check as the headers, so each
                // value stays under its header.
                for (int i = 0; i < this.lstFYFData.Count; i++)
                {
                    NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                    index = 0;
                    dataRow.CreateCell(index).SetCellValue((i + 1).ToString());
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].UpdateTime);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    if (this.bShowPressItem.Equals("1"))
                    {
                        dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].PressVal);
                        dataRow.GetCell(index).CellStyle = cellStyle;
                        index++;
                    }
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].TempVal);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].SpeedVal);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].TempVal2);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].TempSettingVal);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].SpeedSettingVal);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].TimerVal);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    dataRow.CreateCell(index).SetCellValue(this.lstFYFData[i].TimerSettingVal);
                    dataRow.GetCell(index).CellStyle = cellStyle;
                    index++;
                    rowIndex++;
                }
                // File.Create replaces any existing file at the path.
                using (FileStream stream = File.Create(filepath))
                {
                    workbook.Write(stream);
                }
                workbook = null;
            }
        }

        /// <summary>
        /// Copies the incoming FYFDataModel into a new instance and appends it to the grid list;
        /// unlike the query path it produces no chart point. The cast throws if the argument is
        /// another type.
        /// </summary>
        public void AddData(object _objectData)
        {
            FYFDataModel item = new FYFDataModel();
            FYFDataModel _mFYFDataModel = (FYFDataModel)_objectData;
            item.UpdateTime = _mFYFDataModel.UpdateTime;
            item.PressVal = _mFYFDataModel.PressVal;
            item.TempVal = _mFYFDataModel.TempVal;
            item.SpeedVal = _mFYFDataModel.SpeedVal;
            item.TempVal2 = _mFYFDataModel.TempVal2;
            item.TempSettingVal = _mFYFDataModel.TempSettingVal;
            item.SpeedSettingVal = _mFYFDataModel.SpeedSettingVal;
            item.TimerVal = _mFYFDataModel.TimerVal;
            item.TimerSettingVal = _mFYFDataModel.TimerSettingVal;

            // Invoke runs the add synchronously on the dispatcher's thread, because the bound
            // collection must be changed there.
            this.dataGrid.Dispatcher.Invoke(new Action(delegate
            {
                this.lstFYFData.Add(item);
            }));
        }
    }
}

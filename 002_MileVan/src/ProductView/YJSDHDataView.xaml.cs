/*
 * Shows a device's history rows in a WPF DataGrid and exports them as an .xls workbook or a PDF
 * table. AddData copies each incoming YJSDDataModel, sets the temperature column's visibility on
 * the UI thread, passes a date/value point to the dgtDataSource callback, then appends the copy to
 * lstModelData, the grid's source. SwitchDataDisplay replays all stored rows through that callback
 * with another value chosen. ExportData loads the grid's headers into mColumnHeaderText, may
 * switch the label strings to English, then picks the Excel or PDF writer by the path's ending;
 * both writers emit the same twelve row fields in a fixed order.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using MileVan.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MileVan.ProductView
{
    /// <summary>
    /// YJSDHDataView.xaml 的交互逻辑
    /// </summary>
    public partial class YJSDHDataView : UserControl
    {
        /// <summary>
        /// Loaded once from simfang.ttf in the application base folder, with IDENTITY_H encoding
        /// and embedding turned on; an exception here surfaces the first time the class is used,
        /// before any view can be built.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont(string.Format(@"{0}/simfang.ttf",
            AppDomain.CurrentDomain.SetupInformation.ApplicationBase), BaseFont.IDENTITY_H, true);

        //数据表格，绑定到UI
        public ObservableCollection<YJSDDataModel> lstModelData = new ObservableCollection<YJSDDataModel>();
        private YJSDDataModel mYJSDDataModel = new YJSDDataModel();

        public byte iStationID = 0;     //台位ID
        List<DataModel> mDataSource = new List<DataModel>();

        private string mBeginTime = "";
        private string mEndTime = "";

        string tempUnit = "℃";
        string lightUnit = "级";

        string TimeUnit = "min";
        string HumUnit = "%RH";

        string strDataDispType = "温度";

        /// <summary>
        /// 数据回调函数，主要用于报表的数据绑定
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;

        /// <summary>
        /// 9-point font built on BF_Light, which GetCell applies to every PDF cell.
        /// </summary>
        private Font mFont = new Font(BF_Light, 9f);
        /// <summary>
        /// Filled by ExportData from the grid headers just before writing. Both exporters place it
        /// after the row-number label, so the PDF header row needs exactly twelve entries to fill
        /// its thirteen columns, and the grid's column order must follow the fixed field order of
        /// the data rows for the headings to line up.
        /// </summary>
        private List<string> mColumnHeaderText = new List<string>();

        /// <summary>
        /// Default Chinese export labels; ExportData replaces all five with English when the
        /// language is "英文", and nothing sets them back, so they stay English for this control's
        /// lifetime.
        /// </summary>
        private string startTime = "起始时间";
        private string endTime = "终止时间";
        private string rowID = "序号";

        private string sthDevName = "设备名称";
        private string sthOperator = "操作人";

        /// <summary>
        /// 标志位
        /// </summary>
        public bool IsShowTemp = false;


        public YJSDHDataView()
        {
            InitializeComponent();
            // Because the grid is bound to the collection, each Add in AddData appears as a new
            // row.
            dataGrid.ItemsSource = lstModelData;
        }

        public void SwitchDataDisplay(String dataName)
        {
            if (dataName.Equals("默认"))
            {
                for (int i = 0; i < lstModelData.Count; i++)
                {
                    DataModel mDataItem = new DataModel();
                    mDataItem.Date = DateTime.Parse(lstModelData[i].UpdateTime);
                    mDataItem.Value1 = Convert.ToDouble(lstModelData[i].SpeedPV);

                    if (dgtDataSource != null)
                        dgtDataSource(mDataItem, 0);
                }
            }
            else
            {
                for (int i = 0; i < lstModelData.Count; i++)
                {
                    DataModel mDataItem = new DataModel();
                    mDataItem.Date =DateTime.Parse( lstModelData[i].UpdateTime);
                    if (dataName.Equals("温度")||dataName.Equals("Temperature"))
                        mDataItem.Value1 =Convert.ToDouble( lstModelData[i].TempPV);
                    else
                        mDataItem.Value1 = Convert.ToDouble(lstModelData[i].SpeedPV);

                    if (dgtDataSource != null)
                        dgtDataSource(mDataItem, 0);
                }
            }
        }

        /// <summary>
        /// Wraps the text in a cell using mFont. Because bCenter defaults to true, calls that pass
        /// no flag are centered too, and only an explicit false leaves the default alignment.
        /// </summary>
        private PdfPCell GetCell(string content, bool bCenter = true)
        {
            PdfPCell cell = new PdfPCell(new Phrase(content, mFont));

            if (bCenter)
            {
                cell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
                cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            }

            return cell;
        }

        /// <summary>
        /// Requires at least one row, since it reads the first and last rows for the time range;
        /// ExportData returns before calling it when the list is empty. Any exception is rethrown
        /// after the finally block closes the file stream.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                // Custom page of 895 by 1242 points, with margins of 1 on the left and right and
                // 30 on the top and bottom.
                Rectangle page = new Rectangle(895f, 1242f);

                Document doc = new Document(page, 1, 1, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter wr = PdfWriter.GetInstance(doc, stream);

                // The document must be opened before any table is added and closed before the
                // stream is released, which is why Close comes at the end of the try and the
                // stream is closed in finally.
                doc.Open();

                //设备名称
                PdfPTable tbname = new PdfPTable(1);
                tbname.AddCell(GetCell(devName, true));
                doc.Add(tbname);

                //起止时间
                PdfPTable tbtime = new PdfPTable(4);
                // Relative widths: each time value gets twice the space of its label.
                float[] r = new float[] { 20, 40, 20, 40 };
                tbtime.SetWidths(r);
                tbtime.AddCell(GetCell(startTime));
                tbtime.AddCell(GetCell(lstModelData[0].UpdateTime));
                tbtime.AddCell(GetCell(endTime));
                tbtime.AddCell(GetCell(lstModelData[lstModelData.Count - 1].UpdateTime));

                doc.Add(tbtime);

                //表头
                PdfPTable head = new PdfPTable(13);
                // Thirteen relative widths, one for the row number and twelve for the fields; each
                // data table reuses the same numbers so its columns sit under this header.
                float[] hw = new float[] { 10, 40, 20, 20, 10, 20, 15, 15, 20, 20, 20, 20, 20 };
                head.SetWidths(hw);
                head.AddCell(GetCell(rowID, true));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    head.AddCell(GetCell(mColumnHeaderText[i], true));
                doc.Add(head);

                for (int i = 0; i < lstModelData.Count; i++)
                {
                    // Each record is its own one-row table, and it lines up with the header only
                    // because its width array is identical.
                    PdfPTable tbdata = new PdfPTable(13);


                    float[] arr = new float[] { 10, 40, 20, 20, 10, 20, 15, 15, 20, 20, 20, 20, 20 };
                    tbdata.SetWidths(arr);

                    // Row numbers shown in the PDF start at 1.
                    tbdata.AddCell(GetCell((i + 1).ToString(), true));
                    tbdata.AddCell(GetCell(lstModelData[i].UpdateTime, true));
                    tbdata.AddCell(GetCell(lstModelData[i].SpeedPV, true));
                    tbdata.AddCell(GetCell(lstModelData[i].TotalRunTime, true));
                    tbdata.AddCell(GetCell(lstModelData[i].curXZZT));
                    tbdata.AddCell(GetCell(lstModelData[i].TempPV));
                    tbdata.AddCell(GetCell(lstModelData[i].DWSMode));
                    tbdata.AddCell(GetCell(lstModelData[i].SpeedDir));
                    tbdata.AddCell(GetCell(lstModelData[i].SpeedSV));
                    tbdata.AddCell(GetCell(lstModelData[i].TotalTimingTime));
                    tbdata.AddCell(GetCell(lstModelData[i].ForwardTime));
                    tbdata.AddCell(GetCell(lstModelData[i].PauseTime));
                    tbdata.AddCell(GetCell(lstModelData[i].ReversingTime));
                    doc.Add(tbdata);
                }

                doc.Close();
            }
            catch
            {
                throw;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Writes nothing and creates no file when the list is empty. Rows are split across sheets
        /// of at most 60000 records, so each sheet stays under the 65536-row limit of the .xls
        /// format even with the five rows above the data.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int iTatal = lstModelData.Count;
            if (iTatal <= 0)
                return;
            // 创建工作簿   //
            HSSFWorkbook wk = new HSSFWorkbook();

            //　会话信息
            DocumentSummaryInformation dsf = PropertySetFactory.CreateDocumentSummaryInformation();
            dsf.Company = "Example Instruments Co.";
            wk.DocumentSummaryInformation = dsf;

            //  摘要信息
            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            wk.SummaryInformation = si;

            ICellStyle csHeader = wk.CreateCellStyle();
            csHeader.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // Sheet count is (n-1)/60000+1: 60000 rows give 1 sheet, and 60001 give 2, with the
            // second holding a single row.
            for (int iPart = 0; iPart < (iTatal - 1) / 60000 + 1; iPart++)
            {
                string strSheetName = devName + string.Format("第{0}页", iPart + 1);
                ISheet sheet = wk.CreateSheet(strSheetName);

                //  设备名称信息行     //
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));

                int rowIndex = 0;

                IRow rowDevName = sheet.CreateRow(rowIndex);
                rowDevName.CreateCell(0).SetCellValue(devName);
                rowDevName.GetCell(0).CellStyle = csHeader;

                rowIndex++;
                //    设备名称行  //
                rowDevName = sheet.CreateRow(rowIndex);
                rowDevName.CreateCell(0).SetCellValue(sthDevName);
                rowDevName.GetCell(0).CellStyle = csHeader;
                rowDevName.CreateCell(1).SetCellValue(devName);
                rowDevName.GetCell(1).CellStyle = csHeader;

                rowDevName.CreateCell(4).SetCellValue(sthOperator);
                rowDevName.GetCell(4).CellStyle = csHeader;
                rowDevName.CreateCell(5).SetCellValue(ValsaZa.CommonInterface.UserID);
                rowDevName.GetCell(5).CellStyle = csHeader;

                // Row 2 holds the start and end times of the whole list, not just of this sheet,
                // each merged over two cells.
                rowIndex++;
                rowDevName = sheet.CreateRow(rowIndex);
                rowDevName.CreateCell(0).SetCellValue(startTime);
                rowDevName.GetCell(0).CellStyle = csHeader;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 1, 2));
                rowDevName.CreateCell(1).SetCellValue(lstModelData[0].UpdateTime);
                rowDevName.GetCell(1).CellStyle = csHeader;

                rowDevName.CreateCell(4).SetCellValue(endTime);
                rowDevName.GetCell(4).CellStyle = csHeader;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 5, 6));
                rowDevName.CreateCell(5).SetCellValue(lstModelData[iTatal - 1].UpdateTime);
                rowDevName.GetCell(5).CellStyle = csHeader;


                // Skipping one row leaves row 3 blank; the column headings go on row 4 and data
                // starts on row 5.
                rowIndex += 2;
                rowDevName = sheet.CreateRow(rowIndex);
                rowDevName.CreateCell(0).SetCellValue(rowID);
                rowDevName.GetCell(0).CellStyle = csHeader;
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    rowDevName.CreateCell(i + 1).SetCellValue(mColumnHeaderText[i]);
                    rowDevName.GetCell(i + 1).CellStyle = csHeader;
                }

                // Records left for this sheet, capped at 60000; with 60001 records the second
                // sheet gets 1.
                int iTatalItem = lstModelData.Count - iPart * 60000;
                if (iTatalItem > 60000)
                    iTatalItem = 60000;

                rowIndex++;
                for (int i = 0; i < iTatalItem; i++)
                {
                    IRow rowData = sheet.CreateRow(rowIndex);

                    // Numbering continues across sheets, so the first record on the second sheet
                    // is numbered 60001.
                    rowData.CreateCell(0).SetCellValue((i + 1 + iPart * 60000).ToString());
                    rowData.GetCell(0).CellStyle = csHeader;
                    rowData.CreateCell(1).SetCellValue(lstModelData[i + iPart * 60000].UpdateTime);
                    rowData.GetCell(1).CellStyle = csHeader;
                    rowData.CreateCell(2).SetCellValue(lstModelData[i + iPart * 60000].SpeedPV);
                    rowData.GetCell(2).CellStyle = csHeader;
                    rowData.CreateCell(3).SetCellValue(lstModelData[i + iPart * 60000].TotalRunTime);
                    rowData.GetCell(3).CellStyle = csHeader;
                    rowData.CreateCell(4).SetCellValue(lstModelData[i + iPart * 60000].curXZZT);
                    rowData.GetCell(4).CellStyle = csHeader;
                    rowData.CreateCell(5).SetCellValue(lstModelData[i + iPart * 60000].TempPV);
                    rowData.GetCell(5).CellStyle = csHeader;
                    rowData.CreateCell(6).SetCellValue(lstModelData[i + iPart * 60000].DWSMode);
                    rowData.GetCell(6).CellStyle = csHeader;
                    rowData.CreateCell(7).SetCellValue(lstModelData[i + iPart * 60000].SpeedDir);
                    rowData.GetCell(7).CellStyle = csHeader;
                    rowData.CreateCell(8).SetCellValue(lstModelData[i + iPart * 60000].SpeedSV);
                    rowData.GetCell(8).CellStyle = csHeader;
                    rowData.CreateCell(9).SetCellValue(lstModelData[i + iPart * 60000].TotalTimingTime);
                    rowData.GetCell(9).CellStyle = csHeader;
                    rowData.CreateCell(10).SetCellValue(lstModelData[i + iPart * 60000].ForwardTime);
                    rowData.GetCell(10).CellStyle = csHeader;
                    rowData.CreateCell(11).SetCellValue(lstModelData[i + iPart * 60000].PauseTime);
                    rowData.GetCell(11).CellStyle = csHeader;
                    rowData.CreateCell(12).SetCellValue(lstModelData[i + iPart * 60000].ReversingTime);
                    rowData.GetCell(12).CellStyle = csHeader;

                    rowIndex++;
                }
            }

            // 写入保存Excel  //
            using (FileStream fs = new FileStream(filepath, FileMode.Create))
            {
                wk.Write(fs);
            }

            // 释放工资簿 //
            wk = null;
        }

        /// <summary>
        /// Returns without writing when there is no data. Trailing spaces are removed from the
        /// path, then its ending chooses the format. Only an all-lowercase or all-uppercase xls or
        /// pdf matches, so "Xls", "xlsx" or any other ending writes nothing and raises no error.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int iTatal = lstModelData.Count;
            if (iTatal <= 0)
                return;

            mColumnHeaderText.Clear();
            if (ValsaZa.CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";
            }

            // Headings are copied in grid order on each export, so renamed or reordered grid
            // columns carry into both files.
            for (int iColIndex = 0; iColIndex < dataGrid.Columns.Count; iColIndex++)
                mColumnHeaderText.Add(dataGrid.Columns[iColIndex].Header.ToString());

            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
                SafeDataToExcel(filepath, devName);

            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
                SafeDataToPdf(filepath, devName);

        }

        /// <summary>
        /// Throws InvalidCastException unless the argument is a YJSDDataModel. Fields are copied
        /// into a new instance, so later changes to the caller's object do not alter rows already
        /// in the list.
        /// </summary>
        public void AddData(object _object)
        {
            YJSDDataModel mDataModel = new YJSDDataModel();

            YJSDDataModel mData = (YJSDDataModel)_object;
            mDataModel.curXZZT = mData.curXZZT;
            mDataModel.DWSMode = mData.DWSMode;
            mDataModel.ForwardTime = mData.ForwardTime;
            mDataModel.PauseTime = mData.PauseTime;
            mDataModel.ReversingTime = mData.ReversingTime;
            mDataModel.RunState = mData.RunState;
            mDataModel.SMaxVal = mData.SMaxVal;
            mDataModel.SMinVal = mData.SMinVal;
            mDataModel.SpeedDir = mData.SpeedDir;
            mDataModel.SpeedMode = mData.SpeedMode;
            mDataModel.SpeedPV = mData.SpeedPV;
            mDataModel.SpeedSV = mData.SpeedSV;
            mDataModel.TempDispFlag = mData.TempDispFlag;
            mDataModel.TimeUnit = mData.TimeUnit;
            mDataModel.TempPV = mData.TempPV;
            mDataModel.TotalRunTime = mData.TotalRunTime;
            mDataModel.TotalTimingTime = mData.TotalTimingTime;
            mDataModel.ybzt = mData.ybzt;
            mDataModel.UpdateTime = mData.UpdateTime;

            DataModel mDataModelItem = new DataModel();         
            // The chart point's date comes from UpdateTime; a value DateTime.Parse cannot read
            // throws before anything is added.
            mDataModelItem.Date = DateTime.Parse(mDataModel.UpdateTime);
            
            // Invoke runs synchronously on the UI thread, so Value1 is already set when the
            // callback below runs. A TempDispFlag of "0" hides the temperature column and charts
            // SpeedPV; any other value shows the column and charts TempPV.
            dgtcTempCol.Dispatcher.Invoke(new Action(() =>{
                if (mDataModel.TempDispFlag.Equals("0"))
                {
                    dgtcTempCol.Visibility = Visibility.Hidden;
                    IsShowTemp = false;
                    mDataModelItem.Value1 = Convert.ToDouble(mDataModel.SpeedPV);
                }
                else
                {
                    dgtcTempCol.Visibility = Visibility.Visible;

                    IsShowTemp = true;
                    mDataModelItem.Value1 = Convert.ToDouble(mDataModel.TempPV);
                }
            }));

            // The point is sent before the row is appended, so when the callback runs,
            // lstModelData does not yet contain this row.
            if (dgtDataSource != null)
                dgtDataSource(mDataModelItem, 0);

            // The bound collection is changed on the grid's dispatcher thread, as WPF requires for
            // a collection bound to a control.
            dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstModelData.Add(mDataModel);
            }));
        }

    }
}

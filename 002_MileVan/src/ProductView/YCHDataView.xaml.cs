/*
 * Shows YCDataModel readings in a WPF data grid and turns them into chart points or export files.
 * AddData copies each incoming record field by field and appends it to lstModelData on the grid's
 * dispatcher thread; the grid, bound to that collection in the constructor, shows rows as they
 * arrive. SwitchDataDisplay sends every row to dgtDataSource as a point whose value is MTemp or
 * MSpeed depending on the name passed in. ExportData collects the grid's column headers and label
 * text into fields and then hands off to the .xls or .pdf writer chosen by the path's ending. Both
 * writers lay out a title, a time range and a header row before one line per record.
 */
using log4net;
using MahApps.Metro;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Xml.XPath;
using ValsaZa;
using Newtonsoft.Json;
using System.Data.SQLite;
using MileVan.Model;
using iTextSharp.text.pdf;
using iTextSharp.text;
namespace MileVan.ProductView
{
    /// <summary>
    /// YCHDataView.xaml 的交互逻辑
    /// </summary>
    public partial class YCHDataView : UserControl
    {
        ///////数据表格中的数据
        public ObservableCollection<YCDataModel> lstModelData = new ObservableCollection<YCDataModel>();// 负责界面显示的相关数据
        private YCDataModel mYCBDataModel = new YCDataModel();//负责界面显示的相关数据
        public byte iStationID = 0;////所在的站位编号
        private List<DataModel> mDataSource = new List<DataModel>();// 负责界面显示的相关数据
        private string mBeginTime = "";//历史查询的起始时间
        private string mEndTime = "";//历史查询的结束时间
        private string tempUnit = "℃";
        private string lightUnit = "级";
        private string TimeUnit = "min";//时间计时单位
        private string HumUnit = "%RH";

        private string strDataDispType = "温度";//控制报表显示时，显示的是温度还是湿度信息
        /// <summary>
        /// Receiver for chart points; SwitchDataDisplay calls it with each DataModel and a second
        /// argument of 0, and skips the call while it is null.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;//根据界面显示类型，吧温度或者湿度数据送到Chart周去显示
        /// <summary>
        /// 构造函数
        /// </summary>
        public YCHDataView()
        {
            // The binding must follow InitializeComponent because dataGrid is created there; since
            // the source is an ObservableCollection, later Add calls appear in the grid without
            // rebinding.
            InitializeComponent();
            dataGrid.ItemsSource = lstModelData;
        }
        /// <summary>
        /// 查询结果可以显示温度曲线，也可以显示速度曲线
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            // Sends every row currently in the list, in index order, one point per row with its
            // parsed UpdateTime as the date.
            for (int i = 0; i < lstModelData.Count; i++)
            {
                DataModel mModel = new DataModel();
                mModel.Date = DateTime.Parse(lstModelData[i].UpdateTime);
                // Only the exact, case-sensitive names "温度" or "Temperature" pick MTemp; any other
                // name, such as "Speed", picks MSpeed. A null dataName throws as soon as the list
                // holds a row, and an unparsable time or value stops the loop there.
                if (dataName.Equals("温度")||dataName.Equals("Temperature"))
                    mModel.Value1 = Convert.ToDouble(lstModelData[i].MTemp);
                else mModel.Value1 = Convert.ToDouble(lstModelData[i].MSpeed);
                // Each point is pushed as soon as it is built, so a receiver sees the earlier rows
                // even if a later row throws.
                if (dgtDataSource != null) dgtDataSource(mModel, 0);
            }
            
        }

        // 每增加一条数据，添加到界面列表中显示
        public void AddData(object _object)
        {
            var mDataModel = new YCDataModel();
            // The cast throws InvalidCastException for any other type; the grid keeps its own
            // instance holding the thirteen copied fields rather than the caller's object.
            var model = (YCDataModel)_object;
            
            mDataModel.TempUnit = model.TempUnit;
            mDataModel.MTemp = model.MTemp;
            mDataModel.STemp = model.STemp;
            mDataModel.MSpeed = model.MSpeed;
            mDataModel.SSpeed = model.SSpeed;
            mDataModel.curSectionID = model.curSectionID;
            mDataModel.TotalSections = model.TotalSections;
            mDataModel.RunTimeH = model.RunTimeH;
            mDataModel.RunTimeM = model.RunTimeM;
            mDataModel.SRunTimeH = model.SRunTimeH;
            mDataModel.SRunTimeM = model.SRunTimeM;
            mDataModel.RunMode = model.RunMode;
            mDataModel.UpdateTime = model.UpdateTime;

            DataModel mModel = new DataModel();
            // Parsing runs before the row is added, so an UpdateTime or MTemp that cannot be
            // parsed throws here and that record never reaches the grid.
            mModel.Date = DateTime.Parse(mDataModel.UpdateTime);
            mModel.Value1 = Convert.ToDouble(mDataModel.MTemp);

            // Invoke runs the Add on the grid's dispatcher thread and waits for it, because a
            // collection bound to a WPF control must be changed on that thread; this lets AddData
            // be called from a worker thread.
            dataGrid.Dispatcher.Invoke(new Action(() => { lstModelData.Add(mDataModel); }));   // 界面显示
        }

        public List<DataModel> GetDataSourceFromQuery( CLocalDataManager mUserDB,string strSQL, string strDataType)
        {
            List<DataModel> lstSource = new List<DataModel>();
           
            return lstSource;
        }
        //导出历史数据为XLS或PDF文档
        public void ExportData(string filepath, string devName)
        {
            int iCount = lstModelData.Count;
            // An empty list ends the export before any file is created, which also keeps the
            // writers' reads of the first and last element in range.
            if (iCount <= 0) return;
            //获得数据的全部列名
            mColumnHeaderText.Clear();
            // Only the exact value "英文" switches the five label fields to English; any other value
            // keeps the Chinese defaults set at their declarations.
            if (CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";
            }
            // Headers follow grid column order and are turned to text with ToString; both writers
            // place header n in output column n+1, after the row-number column.
            for (int i = 0; i < dataGrid.Columns.Count; i++)
            {
                mColumnHeaderText.Add(dataGrid.Columns[i].Header.ToString());
            }
            // Trailing spaces are trimmed before the ending is tested. Only all-lowercase or
            // all-uppercase endings match: "b.pdf " and "b.PDF" go to the PDF writer, while
            // "b.Pdf" or "b.csv" write nothing.
            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS")) SafeDataToExcel(filepath, devName);
            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF")) SafeDataToPdf(filepath, devName);
        }

        /// <summary>
        /// Loaded once for the class from simfang.ttf in the application base directory, with
        /// Identity-H encoding and embedding on so Chinese text can be drawn; if the file cannot be
        /// loaded the static initializer throws and the class cannot be used.
        /// </summary>
        static BaseFont BF_Light = iTextSharp.text.pdf.BaseFont.CreateFont(string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase), BaseFont.IDENTITY_H, true);
        Font mFont = new Font(BF_Light, 9);
        List<string> mColumnHeaderText = new List<string> { };
        /// <summary>
        /// Wraps the text in a phrase using the shared 9-point font; with bCenter false the cell
        /// keeps iText's default alignment.
        /// </summary>
        private PdfPCell GetCell(string content, bool bCenter = true)
        {
            PdfPCell mCell = new PdfPCell(new Phrase(content, mFont));
            if (bCenter)
            {
                mCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                mCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            }
            return mCell;
        }
        /// <summary>
        /// Label texts written into both exports; ExportData may overwrite them with English text.
        /// </summary>
        string startTime = "起始时间";
        string endTime = "终止时间";
        string rowID = "序号";
        string sthDevName = "设备名称";
        string sthOperator = "操作人";

        private void SafeDataToPdf(string filepath,string devName)
        {
            FileStream stream = null;
            try
            {
                // Page size is 895 by 1242 points, with 1-point side margins and 30-point top and
                // bottom margins.
                var pageSize = new iTextSharp.text.Rectangle(895, 1242);
                Document doc2 = new Document(pageSize, 1, 1, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                // The writer must be attached to doc2 before Open, so that content added
                // afterwards goes into the stream.
                PdfWriter pdfWriter = PdfWriter.GetInstance(doc2, stream);
                doc2.Open();

                PdfPTable table0 = new PdfPTable(1);
                table0.AddCell(GetCell(devName, true));
                //将表格添加入文档中
                doc2.Add(table0);


                PdfPTable table1 = new PdfPTable(4);
                // Widths are relative: 20+40+20+40 = 120, so each label gets 1/6 and each time 1/3
                // of the row. Start and end are the first and last rows' UpdateTime as stored, not
                // a minimum and maximum.
                float[] header1 = { 20, 40, 20, 40 };
                table1.SetWidths(header1);
                table1.AddCell(GetCell(startTime, true));
                table1.AddCell(GetCell(lstModelData[0].UpdateTime, true));
                table1.AddCell(GetCell(endTime, true));
                table1.AddCell(GetCell(lstModelData[lstModelData.Count - 1].UpdateTime, true));
                doc2.Add(table1);


                // Thirteen columns: the row number plus twelve fields. The header loop adds one
                // cell per grid column, so header cells line up with the data cells below only
                // when the grid has twelve columns in the same order as those fields.
                PdfPTable table2 = new PdfPTable(13);
                // These relative widths sum to 250, so the time column gets 40/250 = 16% of the
                // row and the narrowest columns 10/250 = 4%.
                float[] header = { 10, 40, 20, 20, 10,20,15,15,20,20,20,20,20 };
                table2.SetWidths(header);
                table2.AddCell(GetCell(rowID, true));
                for (int i=0;i<mColumnHeaderText.Count;i++)
                    table2.AddCell(GetCell(mColumnHeaderText[i], true));
                //将表格添加入文档中
                doc2.Add(table2);

                // Each record is its own table with the same widths as the header table, which
                // keeps the columns aligned. Cells follow the order UpdateTime, MTemp, STemp,
                // MSpeed, SSpeed, curSectionID, TotalSections, RunTimeH, RunTimeM, SRunTimeH,
                // SRunTimeM, RunMode.
                for (int j = 0; j < lstModelData.Count; j++)
                {
                    PdfPTable table = new PdfPTable(13);
                    float[] width = { 10, 40, 20, 20, 10,20,15,15,20,20,20,20,20 };
                    table.SetWidths(width);
                    table.AddCell(GetCell((j + 1).ToString(), true));
                    table.AddCell(GetCell(lstModelData[j].UpdateTime, true));
                    table.AddCell(GetCell(lstModelData[j].MTemp, true));
                    table.AddCell(GetCell(lstModelData[j].STemp, true));
                    table.AddCell(GetCell(lstModelData[j].MSpeed, true));
                    table.AddCell(GetCell(lstModelData[j].SSpeed, true));
                    table.AddCell(GetCell(lstModelData[j].curSectionID, true));
                    table.AddCell(GetCell(lstModelData[j].TotalSections, true));
                    table.AddCell(GetCell(lstModelData[j].RunTimeH, true));
                    table.AddCell(GetCell(lstModelData[j].RunTimeM, true));
                    table.AddCell(GetCell(lstModelData[j].SRunTimeH, true));
                    table.AddCell(GetCell(lstModelData[j].SRunTimeM, true));
                    table.AddCell(GetCell(lstModelData[j].RunMode, true));
                    doc2.Add(table);
                }
                // Close finishes the document before finally closes the stream; if an exception is
                // thrown, it still reaches the caller after the stream is closed.
                doc2.Close();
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
        /// Builds the whole workbook in memory and writes it to disk once at the end.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int iCount = lstModelData.Count;
            if (iCount <= 0) return;
            NPOI.HSSF.UserModel.HSSFWorkbook file = new NPOI.HSSF.UserModel.HSSFWorkbook();

            NPOI.HPSF.DocumentSummaryInformation DocInfo =
                NPOI.HPSF.PropertySetFactory.CreateDocumentSummaryInformation();
            DocInfo.Company = "示例企业";
            file.DocumentSummaryInformation = DocInfo;

            NPOI.HPSF.SummaryInformation summary = NPOI.HPSF.PropertySetFactory.CreateSummaryInformation();
            summary.Subject = devName+"历史数据";
            file.SummaryInformation = summary;

            // One centered style is created and shared by every cell written.
            NPOI.SS.UserModel.ICellStyle style = file.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // Rows are split into sheets of at most 60000, which with the five leading rows stays
            // under the 65536-row limit of .xls. Sheet count is (iCount-1)/60000+1: 60000 rows
            // give 1 sheet, 60001 give 2, 125000 give 3.
            for (int j = 0; j < (iCount - 1) / 60000 + 1; j++)
            {
                NPOI.SS.UserModel.ISheet sheet1 = file.CreateSheet(devName + string.Format("第{0}页", j + 1));
                // Row 0 merges columns 0 to 7 for the device-name title, fewer than the thirteen
                // data columns.
                sheet1.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, 7));
                int k = 0;
                NPOI.SS.UserModel.IRow row = sheet1.CreateRow(k);

                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = style;

                k = k + 1;
                row = sheet1.CreateRow(k);

                // Row 1 holds the device label and name in columns 0 and 1, and the operator label
                // and current UserID in columns 4 and 5.
                row.CreateCell(0).SetCellValue(sthDevName);
                row.GetCell(0).CellStyle = style;

                row.CreateCell(1).SetCellValue(devName);
                row.GetCell(1).CellStyle = style;

                row.CreateCell(4).SetCellValue(sthOperator);
                row.GetCell(4).CellStyle = style;

                row.CreateCell(5).SetCellValue(CommonInterface.UserID);
                row.GetCell(5).CellStyle = style;

                k = k + 1;
                row = sheet1.CreateRow(k);

                row.CreateCell(0).SetCellValue(startTime);
                row.GetCell(0).CellStyle = style;
                // Row 2 merges columns 1-2 and 5-6 for the times; start and end come from the
                // whole list, so every sheet shows the same range.
                sheet1.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(k, k, 1, 2));
                row.CreateCell(1).SetCellValue(lstModelData[0].UpdateTime);
                row.GetCell(1).CellStyle = style;

                row.CreateCell(4).SetCellValue(endTime);
                row.GetCell(4).CellStyle = style;
                sheet1.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(k, k, 5, 6));
                row.CreateCell(5).SetCellValue(lstModelData[iCount - 1].UpdateTime);
                row.GetCell(5).CellStyle = style;
                // Adding two leaves row 3 empty; the header row is row 4 and data starts at row 5.
                k = k + 2;

                row = sheet1.CreateRow(k);

                row.CreateCell(0).SetCellValue(rowID);
                row.GetCell(0).CellStyle = style;

                // Writes every grid header from column 1 onward, while data rows always fill
                // columns 0 to 12, so headers match the data only with twelve grid columns in
                // field order.
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    row.CreateCell(i + 1).SetCellValue(mColumnHeaderText[i]);
                    row.GetCell(i + 1).CellStyle = style;
                }

                // Records left for sheet j, capped at 60000; with 125000 records, sheet j=2 gets
                // 125000-120000 = 5000.
                int nRemainCnt = lstModelData.Count - j * 60000;
                if (nRemainCnt > 60000) nRemainCnt = 60000;
                k++;
                for (int i = 0; i < nRemainCnt; i++)
                {
                    row = sheet1.CreateRow(k);
                    // Numbering continues across sheets: on the second sheet (j=1) the first row,
                    // i=0, is numbered 60001 and reads list index 60000.
                    row.CreateCell(0).SetCellValue((i + 1 + j * 60000).ToString());
                    row.GetCell(0).CellStyle = style;

                    row.CreateCell(1).SetCellValue(lstModelData[i + j * 60000].UpdateTime);
                    row.GetCell(1).CellStyle = style;

                    row.CreateCell(2).SetCellValue(lstModelData[i + j * 60000].MTemp);//设置单元格值
                    row.GetCell(2).CellStyle = style;

                    row.CreateCell(3).SetCellValue(lstModelData[i + j * 60000].STemp);//设置单元格值
                    row.GetCell(3).CellStyle = style;

                    row.CreateCell(4).SetCellValue(lstModelData[i + j * 60000].MSpeed);//设置单元格值
                    row.GetCell(4).CellStyle = style;

                    row.CreateCell(5).SetCellValue(lstModelData[i + j * 60000].SSpeed);//设置单元格值
                    row.GetCell(5).CellStyle = style;

                    row.CreateCell(6).SetCellValue(lstModelData[i + j * 60000].curSectionID);//设置单元格值
                    row.GetCell(6).CellStyle = style;

                    row.CreateCell(7).SetCellValue(lstModelData[i + j * 60000].TotalSections);//设置单元格值
                    row.GetCell(7).CellStyle = style;

                    row.CreateCell(8).SetCellValue(lstModelData[i + j * 60000].RunTimeH);//设置单元格值
                    row.GetCell(8).CellStyle = style;

                    row.CreateCell(9).SetCellValue(lstModelData[i + j * 60000].RunTimeM);//设置单元格值
                    row.GetCell(9).CellStyle = style;

                    row.CreateCell(10).SetCellValue(lstModelData[i + j * 60000].SRunTimeH);//设置单元格值
                    row.GetCell(10).CellStyle = style;

                    row.CreateCell(11).SetCellValue(lstModelData[i + j * 60000].SRunTimeM);//设置单元格值
                    row.GetCell(11).CellStyle = style;

                    row.CreateCell(12).SetCellValue(lstModelData[i + j * 60000].RunMode);//设置单元格值
                    row.GetCell(12).CellStyle = style;

                    k++;
                }
            }
            // File.Create replaces any existing file at that path; the using block closes it after
            // Write.
            using (FileStream fs = File.Create(filepath))
            {
                file.Write(fs);
            }
            file = null;
         
        }
        public void GetDataSourceFromQuery(string strProductID, string strBeginTime, string strEndTime, string strDataType)
        {
        }
        private void HDataQueryThread(object _object)
        {
   
        }
    }
}

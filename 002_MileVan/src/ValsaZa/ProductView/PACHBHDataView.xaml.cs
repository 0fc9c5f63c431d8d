/*
 * Shows one device's records in a DataGrid, feeds chart points to a delegate, and exports the
 * records to an .xls or .pdf file. GetDataSourceFromQuery replaces the grid rows with database
 * rows and returns one chart point per row. AddData appends one pushed record on the UI thread and
 * sends its temperature point, and SwitchDataDisplay resends every stored record as temperature or
 * humidity points. ExportData must run before either exporter, because it fills mColumnHeaderText
 * from the grid headers, sets the label language and returns early when there are no rows. It then
 * picks the exporter from the file extension, and both exporters read lstModelData and the shared
 * label fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using iTextSharp.text.pdf;

namespace ValsaZa.ProductView
{
    /// <summary>
    /// PACHBHDataView.xaml 的交互逻辑
    /// </summary>
    public partial class PACHBHDataView : UserControl
    {
        /// <summary>
        /// Bound to dataGrid in the constructor, so every Add or Clear shows in the grid. Both
        /// exporters take their start and end times from its first and last items, which reflect
        /// insertion order and not the smallest or largest time.
        /// </summary>
        public ObservableCollection<ValsaZa.Model.PACHBDataModel> lstModelData = new ObservableCollection<ValsaZa.Model.PACHBDataModel>();

        ValsaZa.Model.PACHBDataModel mPACHBDataModel = new ValsaZa.Model.PACHBDataModel();

        //设备编号
        public byte iStationID = 0;

        List<MileVan.DataModel> mDataSource = new List<MileVan.DataModel>();

        String mBeginTime = "";

        String mEndTime = "";

        String tempUnit = "℃";

        String lightUnit = "级";

        String TimeUnit = "min";

        String HumUnit = "%RH";

        String strDataDispType = "温度";

        /// <summary>
        /// Loaded once for the whole type from simfang.ttf in the application base directory,
        /// embedded, with Identity-H encoding, so Chinese labels can be drawn in the PDF. If the
        /// file cannot be loaded, the exception surfaces as a TypeInitializationException when the
        /// type is first used.
        /// </summary>
        static BaseFont BF_Light = BaseFont.CreateFont(string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase), BaseFont.IDENTITY_H, true);

        /// <summary>
        /// 9-point font used by every PDF cell that GetCell builds.
        /// </summary>
        iTextSharp.text.Font mFont = new iTextSharp.text.Font(PACHBHDataView.BF_Light, 9);

        /// <summary>
        /// Filled by ExportData with the grid's column headers in column order. Both exporters
        /// write the row-number label first and then these headers, so their order must match the
        /// fixed order of the data columns.
        /// </summary>
        List<String> mColumnHeaderText = new List<string>();

        /// <summary>
        /// Default Chinese labels. ExportData overwrites them with English when the language is
        /// "英文", and nothing in this class switches them back.
        /// </summary>
        string startTime = "起始时间";
        string endTime = "终止时间";
        string rowID = "序号";
        string sthDevName = "设备名称";
        string sthOperator = "操作人";

        public PACHBHDataView()
        {
            InitializeComponent();

            // Binding the ObservableCollection lets the grid follow later changes without any
            // further assignment.
            this.dataGrid.ItemsSource = lstModelData;
        }

        public bool IsShowTemp = false;

        /// <summary>
        /// Called with each chart point and a second argument of 0. Every call site checks it for
        /// null first.
        /// </summary>
        public MileVan.HDataReceiveDelegate dgtDataSource = null;

        /// <summary>
        /// 从历史数据库中查询信息
        /// </summary>
        /// <param name="mUserDB"></param>
        /// <param name="strSQL"></param>
        /// <param name="strDataType"></param>
        /// <returns></returns>
        public List<MileVan.DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, String strSQL, String strDataType)
        {
            // The grid is cleared first, so a query replaces earlier rows instead of adding to
            // them.
            this.lstModelData.Clear();

            List<MileVan.DataModel> lstDatamodel = new List<MileVan.DataModel>();

            List<DAQUnit> daqlst = new List<DAQUnit>();

            // Each DAQUnit carries string columns at fixed positions: 0 is the timestamp and 1 to
            // 19 map to the model fields below. Too few columns throw ArgumentOutOfRangeException.
            daqlst = mUserDB.QueryRecord(strSQL);

            for (int i = 0; i < daqlst.Count;i++ )
            {
                ValsaZa.Model.PACHBDataModel mDataModel = new Model.PACHBDataModel();
                mDataModel.MaxTemp = daqlst[i].lstColumnIndex[1];
                mDataModel.MinTemp = daqlst[i].lstColumnIndex[2];
                mDataModel.TempUnit = daqlst[i].lstColumnIndex[3];
                mDataModel.LightUnit = daqlst[i].lstColumnIndex[4];

                mDataModel.TempVal = daqlst[i].lstColumnIndex[5];
                mDataModel.TempSettingVal = daqlst[i].lstColumnIndex[6];
                mDataModel.HumidityVal = daqlst[i].lstColumnIndex[7];
                mDataModel.HumiditySettingVal = daqlst[i].lstColumnIndex[8];
                mDataModel.LightVal = daqlst[i].lstColumnIndex[9];
                mDataModel.LightSettingVal = daqlst[i].lstColumnIndex[10];
                mDataModel.TimeUnit = daqlst[i].lstColumnIndex[11];

                mDataModel.TimeVal = daqlst[i].lstColumnIndex[12];
                mDataModel.TimeSettingVal = daqlst[i].lstColumnIndex[13];
                mDataModel.RunState = daqlst[i].lstColumnIndex[14];
                mDataModel.CurrentSection = daqlst[i].lstColumnIndex[15];
                mDataModel.CurrentCircle = daqlst[i].lstColumnIndex[16];
                mDataModel.CurrentMode = daqlst[i].lstColumnIndex[17];
                mDataModel.TotalSections = daqlst[i].lstColumnIndex[18];
                mDataModel.TotalCircles = daqlst[i].lstColumnIndex[19];
                mDataModel.UpdateTime = daqlst[i].lstColumnIndex[0];

                MileVan.DataModel mTime = new MileVan.DataModel();

                // DateTime.Parse throws on text it cannot read, which ends the whole load partway
                // through.
                mTime.Date = DateTime.Parse(daqlst[i].lstColumnIndex[0]);

                if(strDataType.Equals("温度"))
                    mTime.Value1 = Convert.ToDouble(daqlst[i].lstColumnIndex[5]);
                else if (strDataType.Equals("湿度"))
                    mTime.Value1 = Convert.ToDouble(daqlst[i].lstColumnIndex[7]);
                else if (strDataType.Equals("照度"))
                    mTime.Value1 = Convert.ToDouble(daqlst[i].lstColumnIndex[9]);

                // The returned list and lstModelData grow together, so index i in both describes
                // the same database row.
                lstDatamodel.Add(mTime);
                
                this.lstModelData.Add(mDataModel);
            }

            return lstDatamodel;
        }

        /// <summary>
        /// 获取cell单元
        /// </summary>
        /// <param name="content"></param>
        /// <param name="bCenter"></param>
        /// <returns></returns>
        iTextSharp.text.pdf.PdfPCell GetCell(String content, bool bCenter = true)
        {
            iTextSharp.text.pdf.PdfPCell cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(content, mFont));
            if (bCenter)
            {
                cell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            }

            return cell;
        }

        /// <summary>
        /// Lays out a one-cell title table, a four-cell start/end table, a 14-column header table
        /// and then one 14-column table per record. It is reached only through ExportData, which
        /// has already checked that there is at least one record.
        /// </summary>
        private void SafeDataToPdf(String filepath, String devName)
        {

            System.IO.FileStream stream = null;
            try
            {
                // The page size is given in PDF points. The Document below uses margins of 1 point
                // left and right and 30 points top and bottom.
                iTextSharp.text.Rectangle rec = new iTextSharp.text.Rectangle(895f, 1242f);

                iTextSharp.text.Document doc = new iTextSharp.text.Document(rec, 1f, 1f, 30f, 30f);

                // FileMode.Create replaces any existing file at the path.
                stream = new System.IO.FileStream(filepath, System.IO.FileMode.Create);
                iTextSharp.text.pdf.PdfWriter pdfWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, stream);

                // The document must be opened before any Add call. Tables added before Open would
                // fail.
                doc.Open();

                iTextSharp.text.pdf.PdfPTable tableT = new iTextSharp.text.pdf.PdfPTable(1);
                tableT.AddCell(GetCell(devName, true));//标题 

                doc.Add(tableT);

                iTextSharp.text.pdf.PdfPTable table6 = new iTextSharp.text.pdf.PdfPTable(4);

                float[] widths6 = new float[] { 20f, 40f, 20f, 40f};

                // SetWidths gives relative widths, so 20/40/20/40 gives the value cells twice the
                // width of the label cells. The array length must equal the table's column count.
                table6.SetWidths(widths6);
                table6.AddCell(GetCell(startTime, true));
                table6.AddCell(GetCell(lstModelData[0].UpdateTime, true));
                table6.AddCell(GetCell(endTime, true));
                table6.AddCell(GetCell(lstModelData[lstModelData.Count - 1].UpdateTime, true));
                doc.Add(table6);

                iTextSharp.text.pdf.PdfPTable table7 = new iTextSharp.text.pdf.PdfPTable(14);
                // Fourteen widths for fourteen columns: the row number plus thirteen data columns.
                float[] widths7 = new float[] { 10f, 40f, 20f, 20f, 10f, 20f, 15f, 15f, 20f, 20f, 20f, 20f, 20f, 20f };
                table7.SetWidths(widths7);
                table7.AddCell(GetCell(rowID, true));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    table7.AddCell(GetCell(mColumnHeaderText[i], true));
                }
                doc.Add(table7);

                // Each record gets its own table with the column order fixed below, from
                // UpdateTime through LightLevel. Header labels only line up when the grid columns
                // follow the same order.
                for (int i = 0; i < lstModelData.Count; i++)
                {
                    iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(14);
                    float[] widths = new float[] { 10f, 40f, 20f, 20f, 10f, 20f, 15f, 15f, 20f, 20f, 20f, 20f, 20f, 20f };
                    table.SetWidths(widths);
                    table.AddCell(GetCell((i + 1).ToString(), true));
                    table.AddCell(GetCell(lstModelData[i].UpdateTime, true));
                    table.AddCell(GetCell(lstModelData[i].TempVal, true));
                    table.AddCell(GetCell(lstModelData[i].TempSettingVal, true));
                    table.AddCell(GetCell(lstModelData[i].HumidityVal, true));
                    table.AddCell(GetCell(lstModelData[i].HumiditySettingVal, true));
                    table.AddCell(GetCell(lstModelData[i].LightVal, true));
                    table.AddCell(GetCell(lstModelData[i].LightSettingVal, true));
                    table.AddCell(GetCell(lstModelData[i].CurrentMode, true));
                    table.AddCell(GetCell(lstModelData[i].TimeVal, true));
                    table.AddCell(GetCell(lstModelData[i].TimeSettingVal, true));
                    table.AddCell(GetCell(lstModelData[i].CurrentCircle, true));
                    table.AddCell(GetCell(lstModelData[i].CurrentSection, true));
                    table.AddCell(GetCell(lstModelData[i].LightLevel, true));
                    doc.Add(table);
                }
                // Close finishes writing the PDF. The finally block still closes the stream when
                // an exception is rethrown, so the file handle is released.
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
        /// 导出数据到excel中
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="devName"></param>
        public void SafeDataToExcel(String filepath, String devName)
        {
            // The same check as in ExportData. It also protects the index-0 read below when this
            // method is called directly.
            int iModelCount = lstModelData.Count;

            if (iModelCount <= 0) return;

            #region //导出到excel中
            // HSSF writes the legacy .xls format, which allows at most 65536 rows per sheet. That
            // is why the records are split into sheets of 60000 below.
            NPOI.HSSF.UserModel.HSSFWorkbook hssfworkbook = new NPOI.HSSF.UserModel.HSSFWorkbook();

            //DocumentSummaryInformation:文档的描述和概要信息

            #region 右击文件 属性信息

            NPOI.HPSF.DocumentSummaryInformation dsi = NPOI.HPSF.PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "示例科技有限公司";
            hssfworkbook.DocumentSummaryInformation = dsi;

            // The summary and document-summary properties appear in the file's Windows properties
            // dialog.
            NPOI.HPSF.SummaryInformation si = NPOI.HPSF.PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            hssfworkbook.SummaryInformation = si;

            #endregion

            // One centred style object is shared by every cell, so the workbook holds a single
            // style however many cells there are.
            NPOI.SS.UserModel.ICellStyle style = hssfworkbook.CreateCellStyle();

            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;//水平位置

            // Sheet count is (n - 1) / 60000 + 1. For example, n = 130000 gives 129999 / 60000 =
            // 2, plus 1, so 3 sheets. n = 60000 gives 0 + 1, so 1 sheet.
            for (int k = 0; k < (iModelCount - 1) / 60000 + 1; k++)
            {

                // The page suffix uses k + 1, so sheet names are numbered from 1.
                NPOI.SS.UserModel.ISheet sheet = hssfworkbook.CreateSheet(devName + string.Format("第{0}页", k + 1));

                //合并单元格
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, 7));


                int rownum = 0;

                #region//标题
                NPOI.SS.UserModel.IRow row0 = sheet.CreateRow(rownum);
                row0.CreateCell(0).SetCellValue(devName);
                row0.GetCell(0).CellStyle = style;

                rownum++;
                #endregion

                #region//基本信息
                NPOI.SS.UserModel.IRow row1 = sheet.CreateRow(rownum);
                row1.CreateCell(0).SetCellValue(sthDevName);
                row1.GetCell(0).CellStyle = style;
                row1.CreateCell(1).SetCellValue(devName);
                row1.GetCell(1).CellStyle = style;

                row1.CreateCell(4).SetCellValue(sthOperator);
                row1.GetCell(4).CellStyle = style;
                // Column 5 of the info row records the current user id from CommonInterface.
                row1.CreateCell(5).SetCellValue(CommonInterface.UserID);
                row1.GetCell(5).CellStyle = style;
                rownum++;

                NPOI.SS.UserModel.IRow row2 = sheet.CreateRow(rownum);
                row2.CreateCell(0).SetCellValue(startTime);
                row2.GetCell(0).CellStyle = style;
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rownum, rownum, 1, 2));
                row2.CreateCell(1).SetCellValue(lstModelData[0].UpdateTime);
                row2.GetCell(1).CellStyle = style;

                row2.CreateCell(4).SetCellValue(endTime);
                row2.GetCell(4).CellStyle = style;
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rownum, rownum, 5, 6));
                row2.CreateCell(5).SetCellValue(lstModelData[iModelCount - 1].UpdateTime);
                row2.GetCell(5).CellStyle = style;
                // Adding two leaves one empty row between the info rows and the header, so the
                // header is row 4 and data start at row 5.
                rownum += 2;
                #endregion

                #region//表头
                NPOI.SS.UserModel.IRow row_h = sheet.CreateRow(rownum);
                row_h.CreateCell(0).SetCellValue(rowID);
                row_h.GetCell(0).CellStyle = style;

                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    row_h.CreateCell(i + 1).SetCellValue(mColumnHeaderText[i]);
                    row_h.GetCell(i + 1).CellStyle = style;
                }
                #endregion

                // Rows left for this sheet, capped at 60000. With n = 130000, sheets 0 and 1 get
                // 60000 rows each and sheet 2 gets 130000 - 120000 = 10000.
                int iLine = iModelCount - k * 60000;
                if(iLine>60000) iLine = 60000;
                rownum++;

                for (int i = 0; i < iLine; i++)
                {
                    NPOI.SS.UserModel.IRow row3 = sheet.CreateRow(rownum);
                    // Row numbers continue across sheets, so the first data row of the second
                    // sheet is numbered 60001.
                    row3.CreateCell(0).SetCellValue((i + 1 + k * 60000).ToString());
                    row3.GetCell(0).CellStyle = style;
                    row3.CreateCell(1).SetCellValue(lstModelData[i + k * 60000].UpdateTime);
                    row3.GetCell(1).CellStyle = style;
                    row3.CreateCell(2).SetCellValue(lstModelData[i + k * 60000].TempVal);
                    row3.GetCell(2).CellStyle = style;
                    row3.CreateCell(3).SetCellValue(lstModelData[i + k * 60000].TempSettingVal);
                    row3.GetCell(3).CellStyle = style;
                    row3.CreateCell(4).SetCellValue(lstModelData[i + k * 60000].HumidityVal);
                    row3.GetCell(4).CellStyle = style;
                    row3.CreateCell(5).SetCellValue(lstModelData[i + k * 60000].HumiditySettingVal);
                    row3.GetCell(5).CellStyle = style;
                    row3.CreateCell(6).SetCellValue(lstModelData[i + k * 60000].LightVal);
                    row3.GetCell(6).CellStyle = style;
                    row3.CreateCell(7).SetCellValue(lstModelData[i + k * 60000].LightSettingVal);
                    row3.GetCell(7).CellStyle = style;
                    row3.CreateCell(8).SetCellValue(lstModelData[i + k * 60000].CurrentMode);
                    row3.GetCell(8).CellStyle = style;
                    row3.CreateCell(9).SetCellValue(lstModelData[i + k * 60000].TimeVal);
                    row3.GetCell(9).CellStyle = style;
                    row3.CreateCell(10).SetCellValue(lstModelData[i + k * 60000].TimeSettingVal);
                    row3.GetCell(10).CellStyle = style;
                    row3.CreateCell(11).SetCellValue(lstModelData[i + k * 60000].CurrentCircle);
                    row3.GetCell(11).CellStyle = style;
                    row3.CreateCell(12).SetCellValue(lstModelData[i + k * 60000].CurrentSection);
                    row3.GetCell(12).CellStyle = style;
                    row3.CreateCell(13).SetCellValue(lstModelData[i + k * 60000].LightLevel);
                    row3.GetCell(13).CellStyle = style;

                    rownum++;
                }
            }

            // The whole workbook is built in memory before writing. File.Create replaces an
            // existing file, and the using block closes the stream even if Write throws.
            using (System.IO.FileStream fs = System.IO.File.Create(filepath))
            {
                hssfworkbook.Write(fs);
            }
            hssfworkbook = null;
            #endregion
        }

        /// <summary>
        /// 导出数据到excel或导出到pdf
        /// </summary>
        /// <param name="filepath"></param>
        public void ExportData(string filepath, string devName)
        {
            int iModelCount = lstModelData.Count;

            // With no records nothing is written and no file is created.
            if (iModelCount <= 0) return;

            // Clearing first stops headers from an earlier export being repeated.
            mColumnHeaderText.Clear();

            if (CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";

                endTime = "End Time";

                rowID = "Number";

                sthDevName = "Equipment Name";

                sthOperator = "Operator";
            }

            // Header.ToString gives the text shown in the grid, so the export uses the same column
            // titles, including any already localized in the XAML.
            for (int i = 0; i < this.dataGrid.Columns.Count; i++)
            {
                mColumnHeaderText.Add(this.dataGrid.Columns[i].Header.ToString());
            }

            // Trailing spaces are trimmed so a name like "a.xls " still matches below.
            filepath = filepath.TrimEnd(" ".ToCharArray());

            // The suffix test is case-sensitive and checks only "xls" or "XLS", so "a.Xls" matches
            // neither and no file is written. The two tests are independent, and no path can end
            // with both suffixes.
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))//导出xls
            {
                SafeDataToExcel(filepath,devName);
            }

            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))//导出pdf
            {
                SafeDataToPdf(filepath,devName);
            }
        }

        /// <summary>
        /// 切换数据显示
        /// </summary>
        /// <param name="dataName"></param>
        public void SwitchDataDisplay(String dataName)
        {
            // Sends one point per stored record through dgtDataSource. "温度" or "Temperature"
            // selects TempVal, and any other name selects HumidityVal. Parsing still runs when
            // dgtDataSource is null, so bad values throw even when nothing is sent.
            for (int i = 0; i < lstModelData.Count; i++)
            {
                MileVan.DataModel mTime = new MileVan.DataModel();

                mTime.Date = DateTime.Parse(lstModelData[i].UpdateTime);

                if (dataName.Equals("温度") || dataName.Equals("Temperature"))
                    mTime.Value1 = Convert.ToDouble(lstModelData[i].TempVal);
                else
                    mTime.Value1 = Convert.ToDouble(lstModelData[i].HumidityVal);
                if(dgtDataSource!=null)
                    dgtDataSource(mTime, 0);
            }
        }

        /// <summary>
        /// 往DataGrid中添加数据,主动推送
        /// </summary>
        public void AddData(object _object)
        {
            // Copies every field, including LightLevel, into a new instance. Later changes to the
            // caller's object therefore do not show in the grid. The cast throws
            // InvalidCastException for any other type.
            ValsaZa.Model.PACHBDataModel mDataModel = new ValsaZa.Model.PACHBDataModel();

            ValsaZa.Model.PACHBDataModel mDataModel0 = (ValsaZa.Model.PACHBDataModel)_object;

            mDataModel.MaxTemp = mDataModel0.MaxTemp;
            mDataModel.MinTemp = mDataModel0.MinTemp;
            mDataModel.TempUnit = mDataModel0.TempUnit;
            mDataModel.LightUnit = mDataModel0.LightUnit;

            mDataModel.TempVal = mDataModel0.TempVal;
            mDataModel.TempSettingVal = mDataModel0.TempSettingVal;
            mDataModel.HumidityVal = mDataModel0.HumidityVal;
            mDataModel.HumiditySettingVal = mDataModel0.HumiditySettingVal;
            mDataModel.LightVal = mDataModel0.LightVal;
            mDataModel.LightSettingVal = mDataModel0.LightSettingVal;
            mDataModel.LightLevel = mDataModel0.LightLevel;
            mDataModel.TimeUnit = mDataModel0.TimeUnit;

            mDataModel.TimeVal = mDataModel0.TimeVal;
            mDataModel.TimeSettingVal = mDataModel0.TimeSettingVal;
            mDataModel.RunState = mDataModel0.RunState;
            mDataModel.CurrentSection = mDataModel0.CurrentSection;
            mDataModel.CurrentCircle = mDataModel0.CurrentCircle;
            mDataModel.CurrentMode = mDataModel0.CurrentMode;
            mDataModel.TotalSections = mDataModel0.TotalSections;
            mDataModel.TotalCircles = mDataModel0.TotalCircles;
            mDataModel.UpdateTime = mDataModel0.UpdateTime;


            MileVan.DataModel mTime = new MileVan.DataModel();

            mTime.Date = DateTime.Parse(mDataModel.UpdateTime);

            // Pushed records always send their temperature point, whatever SwitchDataDisplay last
            // selected.
            mTime.Value1 = Convert.ToDouble(mDataModel.TempVal);

            if(dgtDataSource!=null)
                dgtDataSource(mTime,0);

            // The grid-bound collection must change on the dispatcher thread, so the Add is
            // marshalled there. Invoke blocks the calling thread until it finishes, which lets
            // background receivers call this method.
            this.dataGrid.Dispatcher.Invoke(new Action(() => 
            {
                lstModelData.Add(mDataModel);
            }));
        }

        bool bGetHeader = false;

        public void GetDataSourceFromQuery(String strProductID, String strBeginTime, string strEndTime,String strDataType)
        {
        }

        private void HDataQueryThread(Object _object)
        {
        }
    }
}

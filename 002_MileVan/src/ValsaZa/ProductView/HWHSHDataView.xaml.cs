/*
 * Shows recorded and live temperature, humidity and illuminance readings with their setpoints in a
 * WPF grid, passes one value per record to a chart callback, and exports the rows to .xls or .pdf.
 * GetDataSourceFromQuery rebuilds lstDataModel, which is the grid's bound collection, from a
 * database query and returns chart points. AddData appends single live records. SwitchDataDisplay
 * replays the stored rows into dgtDataSource for another quantity. ExportData reads the grid's
 * column headers, picks the label language, then chooses SafeDataToExcel or SafeDataToPdf by file
 * extension; both read lstDataModel and mColumnHeaderText.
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
    /// HWHSHDataView.xaml 的交互逻辑
    /// </summary>
    public partial class HWHSHDataView : UserControl
    {
		/// <summary>
		/// Created once for the type from simfang.ttf in the application base folder, with
		/// Identity-H encoding and embedding turned on so Chinese labels can render in the PDF. If
		/// the font file is missing, the static initialization throws and the control cannot be
		/// constructed at all.
		/// </summary>
		private static iTextSharp.text.pdf.BaseFont BF_Light = iTextSharp.text.pdf.BaseFont.CreateFont(string.Format("{0}/simfang.ttf",
			AppDomain.CurrentDomain.SetupInformation.ApplicationBase), "Identity-H", true);

		/// <summary>
		/// The constructor binds this as the grid's ItemsSource. The display, both exporters and
		/// SwitchDataDisplay all take their rows from this one collection.
		/// </summary>
		ObservableCollection<HWHSDataModel> lstDataModel = new ObservableCollection<HWHSDataModel>();
        private HWHSDataModel mHWHSDataModel = new HWHSDataModel();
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

		/// <summary>
		/// Size-9 font over BF_Light, used for every PDF cell that GetCell builds.
		/// </summary>
		iTextSharp.text.Font mFont = new iTextSharp.text.Font(BF_Light, 9);

		/// <summary>
		/// ExportData fills this from the grid column headers just before each export. Both writers
		/// place these labels after the row-number column, so calling a writer directly uses
		/// whatever headers the last ExportData left here.
		/// </summary>
		List<string> mColumnHeaderText = new List<string>();

		/// <summary>
		/// Export labels are Chinese by default. ExportData overwrites them with English text when
		/// the UI language is English, and they keep those values afterward.
		/// </summary>
		string startTime = "起始时间";
		string endTime = "终止时间";
		string rowID = "序号";
		string sthDevName = "设备名称";
		string sthOperator = "操作人";

		/// <summary>
		/// Because the binding is set here, later Clear and Add calls on lstDataModel appear in the
		/// grid without rebinding.
		/// </summary>
		public HWHSHDataView()
        {
            InitializeComponent();
            this.dataGrid.ItemsSource = lstDataModel;
        }

        /// <summary>
        /// Runs strSQL and rebuilds the grid from the result. Columns 0–12 of each record go into
        /// an HWHSDataModel in fixed order: time, temperature and setpoint, humidity and setpoint,
        /// illuminance and setpoint, time value and setpoint, run state, run mode, section, cycle.
        /// It also returns one chart point per record, with Value1 chosen by strDataType: "温度"
        /// takes column 1, "湿度" column 3 and "照度" column 5. Any other string leaves Value1 at its
        /// default.
        /// </summary>
        public List<DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, String strSQL,string strDataType)
        {
            // Clear and Add act directly on the bound collection, while AddData goes through the
            // Dispatcher, so this method belongs on the UI thread.
            lstDataModel.Clear();
            // This local list shadows the mDataSource field, which stays untouched; the caller
            // receives the points only through the return value.
            List<DataModel> mDataSource = new List<DataModel>();
            List<DAQUnit> daqUnits = new List<DAQUnit>();
            daqUnits = mUserDB.QueryRecord(strSQL);
            for (int i = 0; i < daqUnits.Count; i++)
            {
                HWHSDataModel hWHSDataModel = new HWHSDataModel();
                // A record with fewer than 13 columns throws when these indexes are read.
                hWHSDataModel.UpdateTime = daqUnits[i].lstColumnIndex[0];
                hWHSDataModel.TempVal = daqUnits[i].lstColumnIndex[1];
                hWHSDataModel.TempSettingVal = daqUnits[i].lstColumnIndex[2];
                hWHSDataModel.HumidityVal = daqUnits[i].lstColumnIndex[3];
                hWHSDataModel.HumiditySettingVal = daqUnits[i].lstColumnIndex[4];
                hWHSDataModel.LightVal = daqUnits[i].lstColumnIndex[5];
                hWHSDataModel.LightSettingVal = daqUnits[i].lstColumnIndex[6];
                hWHSDataModel.TimeVal = daqUnits[i].lstColumnIndex[7];
                hWHSDataModel.TimeSettingVal = daqUnits[i].lstColumnIndex[8];
                hWHSDataModel.RunState = daqUnits[i].lstColumnIndex[9];
                hWHSDataModel.RunMode = daqUnits[i].lstColumnIndex[10];
                hWHSDataModel.CurrentSection = daqUnits[i].lstColumnIndex[11];
                hWHSDataModel.CurrentCircle = daqUnits[i].lstColumnIndex[12];
                DataModel mData = new DataModel();
                // DateTime.Parse throws FormatException for a time string it cannot read. That
                // aborts the load after the grid has already been cleared and partly refilled.
                mData.Date = DateTime.Parse(daqUnits[i].lstColumnIndex[0]);
                if(strDataType.Equals("温度"))
                    mData.Value1 = Convert.ToDouble(daqUnits[i].lstColumnIndex[1]);
                else if(strDataType.Equals("湿度"))
                    mData.Value1 = Convert.ToDouble(daqUnits[i].lstColumnIndex[3]);
                else if(strDataType.Equals("照度"))
                    mData.Value1 = Convert.ToDouble(daqUnits[i].lstColumnIndex[5]);
                mDataSource.Add(mData);
                lstDataModel.Add(hWHSDataModel);
            }
            return mDataSource;
        }

        public void GetDataSourceFromQuery(String strProductID,String strBeginTime,String strEndTime, String strDataType)
        {
            
        }
        private void HDataQueryThread(Object _object)
        {
            

        }

		/// <summary>
		/// Wraps the text in a cell using mFont. With bCenter true (the default) the text is
		/// centered both vertically and horizontally; otherwise iTextSharp's default alignment
		/// applies.
		/// </summary>
		iTextSharp.text.pdf.PdfPCell GetCell(string content, bool bCenter = true)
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
		/// Writes the PDF in this order: a one-cell title with devName, a four-column row showing
		/// the first and last UpdateTime, a 13-column header row, then one 13-column table per
		/// record. Reading lstDataModel[0] needs at least one row, which ExportData checks before
		/// calling. The finally block closes the stream whether or not writing succeeded, and any
		/// exception passes on to the caller.
		/// </summary>
		void SafeDataToPdf(String filepath, string devName)
		{
			FileStream stream = null;
			try
			{
				// Custom page of 895 by 1242 points, with 1-point side margins and 30-point top
				// and bottom margins.
				iTextSharp.text.Rectangle pagesize = new iTextSharp.text.Rectangle(895, 1242);
				iTextSharp.text.Document doc = new iTextSharp.text.Document(pagesize, 1, 1, 30, 30);
				stream = new FileStream(filepath, FileMode.Create);
				iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, stream);
				doc.Open();

				iTextSharp.text.pdf.PdfPTable table2 = new iTextSharp.text.pdf.PdfPTable(1);
				table2.AddCell(GetCell(devName));
				doc.Add(table2);

				iTextSharp.text.pdf.PdfPTable table0 = new iTextSharp.text.pdf.PdfPTable(4);
				// These are relative widths totalling 120 parts: each label gets 20 (1/6 of the
				// width) and each time value 40 (1/3), so every value cell is twice as wide as its
				// label.
				float[] widths0 = new float[] { 20f, 40f, 20f, 40f };
				table0.SetWidths(widths0);
				table0.AddCell(GetCell(startTime));
				table0.AddCell(GetCell(lstDataModel[0].UpdateTime));
				table0.AddCell(GetCell(endTime));
				table0.AddCell(GetCell(lstDataModel[lstDataModel.Count - 1].UpdateTime));
				doc.Add(table0);

				iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(13);
				// Thirteen relative widths summing to 250, for the row number plus twelve data
				// columns; the time column gets 40/250, which is 16% of the width. A PdfPTable row
				// is emitted only once all 13 cells are added, so the grid must supply exactly
				// twelve headers for a complete header row.
				float[] widths = new float[] { 10f, 40f, 20f, 20f, 10f, 20f, 15f, 15f, 20f, 20f, 20f, 20f, 20f };
				table.SetWidths(widths);
				table.AddCell(GetCell(rowID));
				for (int i = 0; i < mColumnHeaderText.Count; i++)
					table.AddCell(GetCell(mColumnHeaderText[i]));
				doc.Add(table);

				// Each record gets its own table with the same widths, so its columns line up with
				// the header table above. Values follow a fixed order: time, temperature and
				// setpoint, humidity and setpoint, illuminance and setpoint, time value and
				// setpoint, run mode, cycle, section. The grid's column order must match this for
				// headers to sit over the right values, and RunState is not written.
				for (int i = 0; i < lstDataModel.Count; i++)
				{
					iTextSharp.text.pdf.PdfPTable table1 = new iTextSharp.text.pdf.PdfPTable(13);
					float[] widths1 = new float[] { 10f, 40f, 20f, 20f, 10f, 20f, 15f, 15f, 20f, 20f, 20f, 20f, 20f };
					table1.SetWidths(widths1);
					table1.AddCell(GetCell((i + 1).ToString()));
					table1.AddCell(GetCell(lstDataModel[i].UpdateTime));
					table1.AddCell(GetCell(lstDataModel[i].TempVal));
					table1.AddCell(GetCell(lstDataModel[i].TempSettingVal));
					table1.AddCell(GetCell(lstDataModel[i].HumidityVal));
					table1.AddCell(GetCell(lstDataModel[i].HumiditySettingVal));
					table1.AddCell(GetCell(lstDataModel[i].LightVal));
					table1.AddCell(GetCell(lstDataModel[i].LightSettingVal));
					table1.AddCell(GetCell(lstDataModel[i].TimeVal));
					table1.AddCell(GetCell(lstDataModel[i].TimeSettingVal));
					table1.AddCell(GetCell(lstDataModel[i].RunMode));
					table1.AddCell(GetCell(lstDataModel[i].CurrentCircle));
					table1.AddCell(GetCell(lstDataModel[i].CurrentSection));
					doc.Add(table1);
				}
				// Closing the document flushes the final page into the stream before the finally
				// block closes the stream.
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
		/// Entry point for both formats. It returns without writing a file when the grid is empty,
		/// refreshes mColumnHeaderText from the live grid so headers follow the UI language, trims
		/// trailing spaces, then picks a writer by extension. The suffix checks accept only
		/// all-lowercase or all-uppercase, so "a.Xls" or "a.Pdf" writes nothing and raises no
		/// error.
		/// </summary>
		public void ExportData(String filepath, string devName)
        {
            int iRows = lstDataModel.Count;
            if (iRows <= 0)
                return;
            mColumnHeaderText.Clear();
			// Only the exact value "英文" (English) switches the labels; any other value keeps
			// whatever the label fields already hold.
			if (CommonInterface.language.Equals("英文"))
			{
				startTime = "Start Time";
				endTime = "End Time";
				rowID = "Number";
				sthDevName = "Equipment Name";
				sthOperator = "Operator";
			}
            // Header order follows the grid's Columns collection. Header.ToString() throws if a
            // column's header is null.
            for (int j = 0; j < dataGrid.Columns.Count; j++)
            {
                mColumnHeaderText.Add(dataGrid.Columns[j].Header.ToString());
            }
            // Trailing spaces would otherwise hide the extension from the EndsWith checks below.
            filepath = filepath.TrimEnd(" ".ToCharArray());

            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
			    SafeDataToExcel(filepath, devName);
			if(filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
				SafeDataToPdf(filepath, devName);
		}
        /// <summary>
        /// Builds an .xls workbook with NPOI and writes it to filepath. Every sheet has the same
        /// five top rows: row 0 title, row 1 device name and operator, row 2 start and end time,
        /// row 3 blank, row 4 column labels; data starts at row 5. Up to 59,999 records go on one
        /// sheet; larger sets are split into 60,000-row sheets, which keeps each sheet below the
        /// 65,536-row .xls limit.
        /// </summary>
        public void SafeDataToExcel(String filepath, string devName)
        {
            int iRows = lstDataModel.Count;
            if (iRows <= 0)
                return;
            HSSFWorkbook hssfworkbook = new HSSFWorkbook();

            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "Example Instruments Ltd.";
            hssfworkbook.DocumentSummaryInformation = dsi;

            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            // The subject is devName followed by the Chinese for "historical data".
            si.Subject = devName +"历史数据";
            hssfworkbook.SummaryInformation = si;

            // One centered style is shared by every cell, instead of a new style per cell, since
            // HSSF workbooks cap how many cell styles they may hold.
            ICellStyle style = hssfworkbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // Integer division gives 0 only for 1 to 59,999 rows. Exactly 60,000 rows takes the
            // paged branch, where (60,000 - 1) / 60,000 + 1 still yields one sheet.
            if (iRows / 60000 < 1)
            {
                ISheet sheet0 = hssfworkbook.CreateSheet(devName + string.Format("第{0}页", 1));
				// The title row is merged over columns 0–7 (A–H).
				sheet0.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                int row1= 0;
                var rowa1 = sheet0.CreateRow(row1);
                rowa1.CreateCell(0).SetCellValue(devName);
                rowa1.GetCell(0).CellStyle = style;

                ++row1;
                var rowb1 = sheet0.CreateRow(row1);
                rowb1.CreateCell(0).SetCellValue(sthDevName);
                rowb1.GetCell(0).CellStyle = style;
                rowb1.CreateCell(1).SetCellValue(devName);
                rowb1.GetCell(1).CellStyle = style;

                rowb1.CreateCell(4).SetCellValue(sthOperator);
                rowb1.GetCell(4).CellStyle = style;
                rowb1.CreateCell(5).SetCellValue(CommonInterface.UserID);
                rowb1.GetCell(5).CellStyle = style;

                ++row1;
                var rowc1 = sheet0.CreateRow(row1);
                int rowCell1 = 0;
                rowc1.CreateCell(rowCell1).SetCellValue(startTime);
                rowc1.GetCell(rowCell1).CellStyle = style;
                rowCell1++;
                // The start time is merged over columns 1–2; the end time below is merged over
                // columns 5–6.
                sheet0.AddMergedRegion(new CellRangeAddress(row1, row1, 1, 2));
                rowc1.CreateCell(rowCell1).SetCellValue(lstDataModel[0].UpdateTime);
                rowc1.GetCell(rowCell1).CellStyle = style;

                rowc1.CreateCell(4).SetCellValue(endTime);
                rowc1.GetCell(4).CellStyle = style;
                sheet0.AddMergedRegion(new CellRangeAddress(row1, row1, 5, 6));
                rowc1.CreateCell(5).SetCellValue(lstDataModel[iRows - 1].UpdateTime);
                rowc1.GetCell(5).CellStyle = style;

                // Two increments leave row 3 blank, so the label row is row 4.
                ++row1;
                row1++;
                var row_a1 = sheet0.CreateRow(row1);
                row_a1.CreateCell(0).SetCellValue(rowID);
                row_a1.GetCell(0).CellStyle = style;
                // Labels start at column 1, after the row-number label, in grid column order. The
                // values below are written in a fixed order, so the grid's column order decides
                // whether they line up.
                for (int j = 0; j < mColumnHeaderText.Count; j++)
                {
                    row_a1.CreateCell(j + 1).SetCellValue(mColumnHeaderText[j]);
                    row_a1.GetCell(j + 1).CellStyle = style;
                }
                // In this branch the count is always below 60,000, so the cap never applies.
                int currentPageRows1 = lstDataModel.Count;
                if (currentPageRows1 > 60000)
                    currentPageRows1 = 60000;
                row1++;
                for (int j = 0; j < currentPageRows1; j++)
                {
                    var row_a2 = sheet0.CreateRow(row1);
                    // (j + 1).ToString() stores the row number as a text cell numbered from 1.
                    row_a2.CreateCell(0).SetCellValue((j + 1).ToString());
                    row_a2.GetCell(0).CellStyle = style;
                    row_a2.CreateCell(1).SetCellValue(lstDataModel[j ].UpdateTime);
                    row_a2.GetCell(1).CellStyle = style;
                    row_a2.CreateCell(2).SetCellValue(lstDataModel[j ].TempVal);
                    row_a2.GetCell(2).CellStyle = style;
                    row_a2.CreateCell(3).SetCellValue(lstDataModel[j ].TempSettingVal);
                    row_a2.GetCell(3).CellStyle = style;
                    row_a2.CreateCell(4).SetCellValue(lstDataModel[j ].HumidityVal);
                    row_a2.GetCell(4).CellStyle = style;
                    row_a2.CreateCell(5).SetCellValue(lstDataModel[j ].HumiditySettingVal);
                    row_a2.GetCell(5).CellStyle = style;
                    row_a2.CreateCell(6).SetCellValue(lstDataModel[j ].LightVal);
                    row_a2.GetCell(6).CellStyle = style;
                    row_a2.CreateCell(7).SetCellValue(lstDataModel[j ].LightSettingVal);
                    row_a2.GetCell(7).CellStyle = style;
                    row_a2.CreateCell(8).SetCellValue(lstDataModel[j ].TimeVal);
                    row_a2.GetCell(8).CellStyle = style;
                    row_a2.CreateCell(9).SetCellValue(lstDataModel[j ].TimeSettingVal);
                    row_a2.GetCell(9).CellStyle = style;
                    row_a2.CreateCell(10).SetCellValue(lstDataModel[j ].RunMode);
                    row_a2.GetCell(10).CellStyle = style;
                    row_a2.CreateCell(11).SetCellValue(lstDataModel[j ].CurrentCircle);
                    row_a2.GetCell(11).CellStyle = style;
                    row_a2.CreateCell(12).SetCellValue(lstDataModel[j ].CurrentSection);
                    row_a2.GetCell(12).CellStyle = style;
                    row1++;
                }
            }
            else
            {
                // Ceiling division: for 125,000 rows, 124,999 / 60,000 + 1 = 3 sheets.
                int iSheets = (iRows - 1) / 60000+1;
                for (int i = 0; i < iSheets; i++)
                {
                    // Sheet i+1 holds records i*60,000 through i*60,000 + 59,999. Its name adds
                    // the page number to devName, so names stay distinct.
                    ISheet sheet1 = hssfworkbook.CreateSheet(devName + string.Format("第{0}页",i+1));
                    sheet1.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                    int row = 0;
                    var rowa = sheet1.CreateRow(row);
                    rowa.CreateCell(0).SetCellValue(devName);
                    rowa.GetCell(0).CellStyle = style;

                    ++row;
                    var rowb = sheet1.CreateRow(row);
                    rowb.CreateCell(0).SetCellValue(sthDevName);
                    rowb.GetCell(0).CellStyle = style;
                    rowb.CreateCell(1).SetCellValue(devName);
                    rowb.GetCell(1).CellStyle = style;

                    rowb.CreateCell(4).SetCellValue(sthOperator);
                    rowb.GetCell(4).CellStyle = style;
                    rowb.CreateCell(5).SetCellValue(CommonInterface.UserID);
                    rowb.GetCell(5).CellStyle = style;

                    ++row;
                    var rowc = sheet1.CreateRow(row);
                    int rowCell = 0;
                    rowc.CreateCell(rowCell).SetCellValue(startTime);
                    rowc.GetCell(rowCell).CellStyle = style;
                    rowCell++;
                    sheet1.AddMergedRegion(new CellRangeAddress(row, row, 1, 2));
                    rowc.CreateCell(rowCell).SetCellValue(lstDataModel[0].UpdateTime);
                    rowc.GetCell(rowCell).CellStyle = style;

                    rowc.CreateCell(4).SetCellValue(endTime);
                    rowc.GetCell(4).CellStyle = style;
                    sheet1.AddMergedRegion(new CellRangeAddress(row, row, 5, 6));
                    // Every sheet shows the start and end time of the whole export, not of its own
                    // slice.
                    rowc.CreateCell(5).SetCellValue(lstDataModel[iRows - 1].UpdateTime);
                    rowc.GetCell(5).CellStyle = style;

                    ++row;
                    row++;
                    var row_a = sheet1.CreateRow(row);
                    row_a.CreateCell(0).SetCellValue(rowID);
                    row_a.GetCell(0).CellStyle = style;
                    for (int j = 0; j < mColumnHeaderText.Count; j++)
                    {
                        row_a.CreateCell(j+1).SetCellValue(mColumnHeaderText[j]);
                        row_a.GetCell(j + 1).CellStyle = style;
                    }
                    // Records remaining, capped at 60,000. With 125,000 rows, sheets 0 and 1 each
                    // get 60,000 and sheet 2 gets 125,000 - 120,000 = 5,000.
                    int currentPageRows = lstDataModel.Count - i * 60000;
                    if (currentPageRows > 60000)
                        currentPageRows = 60000;
                    row++;
                    for (int j = 0; j < currentPageRows; j++)
                    {
                        var row_aa = sheet1.CreateRow(row);
                        // Numbering continues across sheets, so the first row of the second sheet
                        // is 60,001.
                        row_aa.CreateCell(0).SetCellValue((j+1+i*60000).ToString());
                        row_aa.GetCell(0).CellStyle = style;
                        row_aa.CreateCell(1).SetCellValue(lstDataModel[j + i * 60000].UpdateTime);
                        row_aa.GetCell(1).CellStyle = style;
                        row_aa.CreateCell(2).SetCellValue(lstDataModel[j + i * 60000].TempVal);
                        row_aa.GetCell(2).CellStyle = style;
                        row_aa.CreateCell(3).SetCellValue(lstDataModel[j + i * 60000].TempSettingVal);
                        row_aa.GetCell(3).CellStyle = style;
                        row_aa.CreateCell(4).SetCellValue(lstDataModel[j + i * 60000].HumidityVal);
                        row_aa.GetCell(4).CellStyle = style;
                        row_aa.CreateCell(5).SetCellValue(lstDataModel[j + i * 60000].HumiditySettingVal);
                        row_aa.GetCell(5).CellStyle = style;
                        row_aa.CreateCell(6).SetCellValue(lstDataModel[j + i * 60000].LightVal);
                        row_aa.GetCell(6).CellStyle = style;
                        row_aa.CreateCell(7).SetCellValue(lstDataModel[j + i * 60000].LightSettingVal);
                        row_aa.GetCell(7).CellStyle = style;
                        row_aa.CreateCell(8).SetCellValue(lstDataModel[j + i * 60000].TimeVal);
                        row_aa.GetCell(8).CellStyle = style;
                        row_aa.CreateCell(9).SetCellValue(lstDataModel[j + i * 60000].TimeSettingVal);
                        row_aa.GetCell(9).CellStyle = style;
                        row_aa.CreateCell(10).SetCellValue(lstDataModel[j + i * 60000].RunMode);
                        row_aa.GetCell(10).CellStyle = style;
                        row_aa.CreateCell(11).SetCellValue(lstDataModel[j + i * 60000].CurrentCircle);
                        row_aa.GetCell(11).CellStyle = style;
                        row_aa.CreateCell(12).SetCellValue(lstDataModel[j + i * 60000].CurrentSection);
                        row_aa.GetCell(12).CellStyle = style;
                        row++;
                    }
                }
            }
            // File.Create overwrites any existing file. The workbook is built fully in memory
            // first, so a failure before this point leaves an existing file untouched.
            using (FileStream file = System.IO.File.Create(filepath))
            {
                hssfworkbook.Write(file);
            }
            hssfworkbook = null;
        }
        /// <summary>
        /// Replays every grid row into dgtDataSource as a chart point. "温度" or "Temperature"
        /// selects temperature; any other name selects humidity, so illuminance is never sent from
        /// here. Nothing is sent when no delegate is attached, and an unparseable time or value
        /// throws partway through the loop.
        /// </summary>
        public void SwitchDataDisplay(String dataName)
        {
			for (int i = 0; i < this.lstDataModel.Count; i++)
			{
				DataModel mData = new DataModel();
				mData.Date = DateTime.Parse(this.lstDataModel[i].UpdateTime);
                if(dataName.Equals("温度") || dataName.Equals("Temperature"))
				    mData.Value1 = Convert.ToDouble(this.lstDataModel[i].TempVal);
                else
				    mData.Value1 = Convert.ToDouble(this.lstDataModel[i].HumidityVal);
                if (this.dgtDataSource != null)
					this.dgtDataSource(mData, 0);
			}
		}

		/// <summary>
		/// Accepts one live record passed as object. Anything other than an HWHSDataModel throws
		/// InvalidCastException, and null throws when its fields are read. The fields are copied
		/// into a fresh instance so the grid holds its own object rather than the caller's. The
		/// temperature is then sent to dgtDataSource on the calling thread before the row is added.
		/// </summary>
		public void AddData(Object _object)
        {
            HWHSDataModel mDataModel = new HWHSDataModel();
            HWHSDataModel parker = (HWHSDataModel)_object;
            mDataModel.MaxTemp = parker.MaxTemp;
            mDataModel.MinTemp = parker.MinTemp;
            mDataModel.TempUnit = parker.TempUnit;
            mDataModel.LightUnit = parker.LightUnit;
            mDataModel.TempVal = parker.TempVal;
            mDataModel.TempSettingVal = parker.TempSettingVal;
            mDataModel.HumidityVal = parker.HumidityVal;
            mDataModel.HumiditySettingVal = parker.HumiditySettingVal;
            mDataModel.LightVal = parker.LightVal;
            mDataModel.LightSettingVal = parker.LightSettingVal;
            mDataModel.TimeVal = parker.TimeVal;
            mDataModel.TimeSettingVal = parker.TimeSettingVal;
            mDataModel.RunState = parker.RunState;
            mDataModel.CurrentSection = parker.CurrentSection;
            mDataModel.CurrentCircle = parker.CurrentCircle;
            mDataModel.RunMode = parker.RunMode;
            mDataModel.TotalSections = parker.TotalSections;
            mDataModel.TotalCircles = parker.TotalCircles;
            mDataModel.UpdateTime = parker.UpdateTime;

			DataModel mData = new DataModel();
			mData.Date = DateTime.Parse(mDataModel.UpdateTime);
			// Live points always carry temperature, whatever strDataDispType holds.
			mData.Value1 = Convert.ToDouble(mDataModel.TempVal);
			if (this.dgtDataSource != null)
				this.dgtDataSource(mData, 0);
			
			// Dispatcher.Invoke runs the add synchronously on the grid's UI thread. This lets
			// background threads call AddData, which returns only after the row is in the
			// collection.
			this.dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                this.lstDataModel.Add(mDataModel);
            }));
        }
    }
}

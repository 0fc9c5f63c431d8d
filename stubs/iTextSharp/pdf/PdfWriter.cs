// Stand-in for iTextSharp (not served here): PdfWriter lays out the document's tables with the
// served PDFsharp and writes the PDF to the stream when the document is closed.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfWriter
    {
        private const double Padding = 2;
        private readonly Stream mStream;

        private PdfWriter(Stream stream)
        {
            mStream = stream;
        }

        public static PdfWriter GetInstance(Document document, Stream stream)
        {
            PdfWriter writer = new PdfWriter(stream);
            document.Writer = writer;
            return writer;
        }

        internal void Write(Document doc)
        {
            PdfDocument pdf = new PdfDocument();
            XGraphics gfx = null;
            double y = 0;
            double left = doc.MarginLeft;
            double width = doc.PageSize.Width - doc.MarginLeft - doc.MarginRight;
            double bottom = doc.PageSize.Height - doc.MarginBottom;

            foreach (PdfPTable table in doc.Tables)
            {
                float total = 0;
                foreach (float w in table.RelativeWidths)
                    total += w;

                for (int start = 0; start < table.Cells.Count; start += table.NumColumns)
                {
                    int count = Math.Min(table.NumColumns, table.Cells.Count - start);
                    if (gfx == null)
                    {
                        gfx = NewPage(pdf, doc.PageSize);
                        y = doc.MarginTop;
                    }

                    // wrap each cell's text to its column and find the row's height
                    List<string>[] lines = new List<string>[count];
                    XFont[] fonts = new XFont[count];
                    double rowHeight = 0;
                    for (int c = 0; c < count; c++)
                    {
                        PdfPCell cell = table.Cells[start + c];
                        fonts[c] = GetFont(cell.Phrase.Font);
                        lines[c] = Wrap(gfx, cell.Phrase.Content, fonts[c], width * table.RelativeWidths[c] / total - 2 * Padding);
                        rowHeight = Math.Max(rowHeight, lines[c].Count * fonts[c].GetHeight() + 2 * Padding);
                    }

                    if (y + rowHeight > bottom && y > doc.MarginTop)
                    {
                        gfx.Dispose();
                        gfx = NewPage(pdf, doc.PageSize);
                        y = doc.MarginTop;
                    }

                    double x = left;
                    for (int c = 0; c < count; c++)
                    {
                        double cellWidth = width * table.RelativeWidths[c] / total;
                        PdfPCell cell = table.Cells[start + c];
                        gfx.DrawRectangle(XPens.Black, x, y, cellWidth, rowHeight);

                        double lineHeight = fonts[c].GetHeight();
                        double textTop = y + Padding;
                        if (cell.VerticalAlignment == Element.ALIGN_CENTER || cell.VerticalAlignment == Element.ALIGN_MIDDLE)
                            textTop = y + (rowHeight - lines[c].Count * lineHeight) / 2;
                        XStringFormat format = cell.HorizontalAlignment == Element.ALIGN_CENTER ? XStringFormats.TopCenter
                            : cell.HorizontalAlignment == Element.ALIGN_RIGHT ? XStringFormats.TopRight : XStringFormats.TopLeft;
                        for (int l = 0; l < lines[c].Count; l++)
                        {
                            XRect rect = new XRect(x + Padding, textTop + l * lineHeight, cellWidth - 2 * Padding, lineHeight);
                            gfx.DrawString(lines[c][l], fonts[c], XBrushes.Black, rect, format);
                        }
                        x += cellWidth;
                    }
                    y += rowHeight;
                }
            }

            if (gfx == null)
                gfx = NewPage(pdf, doc.PageSize);
            gfx.Dispose();
            pdf.Save(mStream, true);
        }

        private static XGraphics NewPage(PdfDocument pdf, Rectangle size)
        {
            PdfPage page = pdf.AddPage();
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            return XGraphics.FromPdfPage(page);
        }

        private static XFont GetFont(Font font)
        {
            return new XFont(font.BaseFont.FamilyName, font.Size, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        /// <summary>Breaks the text into lines that fit the width, character by character.</summary>
        private static List<string> Wrap(XGraphics gfx, string text, XFont font, double maxWidth)
        {
            List<string> lines = new List<string>();
            string line = "";
            foreach (char ch in text)
            {
                if (line.Length > 0 && gfx.MeasureString(line + ch, font).Width > maxWidth)
                {
                    lines.Add(line);
                    line = "";
                }
                line += ch;
            }
            lines.Add(line);
            return lines;
        }
    }
}

// Stand-in for iTextSharp (not served here): the iTextSharp.text types that the views and
// LoadLogWindow call to write their PDF reports. Document.Close() lays the added tables out
// with the served PDFsharp (see pdf/PdfWriter.cs), so a real PDF is written.
using System.Collections.Generic;
using iTextSharp.text.pdf;

namespace iTextSharp.text
{
    /// <summary>Alignment values for cells.</summary>
    public class Element
    {
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_CENTER = 1;
        public const int ALIGN_RIGHT = 2;
        public const int ALIGN_MIDDLE = 5;
    }

    /// <summary>A page size in points.</summary>
    public class Rectangle
    {
        public float Width { get; private set; }
        public float Height { get; private set; }

        public Rectangle(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }

    public class Font
    {
        public BaseFont BaseFont { get; private set; }
        public float Size { get; private set; }

        public Font(BaseFont baseFont, float size)
        {
            BaseFont = baseFont;
            Size = size;
        }
    }

    public class Phrase
    {
        public string Content { get; private set; }
        public Font Font { get; private set; }

        public Phrase(string content, Font font)
        {
            Content = content ?? "";
            Font = font;
        }
    }

    /// <summary>A document of tables, written out by its PdfWriter on Close.</summary>
    public class Document
    {
        internal Rectangle PageSize { get; private set; }
        internal float MarginLeft, MarginRight, MarginTop, MarginBottom;
        internal List<PdfPTable> Tables = new List<PdfPTable>();
        internal PdfWriter Writer;
        private bool mOpen;

        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            PageSize = pageSize;
            MarginLeft = marginLeft;
            MarginRight = marginRight;
            MarginTop = marginTop;
            MarginBottom = marginBottom;
        }

        public void Open()
        {
            mOpen = true;
        }

        public bool Add(PdfPTable table)
        {
            if (!mOpen)
                throw new DocumentException("The document is not open.");
            Tables.Add(table);
            return true;
        }

        public void Close()
        {
            if (!mOpen)
                return;
            mOpen = false;
            if (Writer != null)
                Writer.Write(this);
        }
    }

    public class DocumentException : System.Exception
    {
        public DocumentException(string message) : base(message)
        {
        }
    }
}

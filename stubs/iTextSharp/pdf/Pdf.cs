// Stand-in for iTextSharp (not served here): the iTextSharp.text.pdf types that the views and
// LoadLogWindow call. BaseFont loads the font file and hands it to PDFsharp's font resolver.
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using PdfSharp.Fonts;

namespace iTextSharp.text.pdf
{
    public class BaseFont
    {
        public const string IDENTITY_H = "Identity-H";
        public const bool EMBEDDED = true;

        internal string FamilyName { get; private set; }

        private BaseFont(string familyName)
        {
            FamilyName = familyName;
        }

        /// <summary>Loads a TrueType font file; a missing file throws, as the report cannot be written without it.</summary>
        public static BaseFont CreateFont(string fileName, string encoding, bool embedded)
        {
            string path = Path.GetFullPath(fileName);
            return new BaseFont(FileFontResolver.Register(path, File.ReadAllBytes(path)));
        }
    }

    /// <summary>Gives PDFsharp the font files that BaseFont.CreateFont loaded.</summary>
    internal class FileFontResolver : IFontResolver
    {
        private static readonly Dictionary<string, byte[]> mFonts = new Dictionary<string, byte[]>();
        private static readonly object mLock = new object();

        internal static string Register(string path, byte[] data)
        {
            lock (mLock)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new FileFontResolver();
                mFonts[path] = data;
            }
            return path;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            lock (mLock)
                return mFonts.ContainsKey(familyName) ? new FontResolverInfo(familyName) : null;
        }

        public byte[] GetFont(string faceName)
        {
            lock (mLock)
                return mFonts[faceName];
        }
    }

    public class PdfPCell : Element
    {
        public Phrase Phrase { get; private set; }
        public int HorizontalAlignment { get; set; }
        public int VerticalAlignment { get; set; }

        public PdfPCell(Phrase phrase)
        {
            Phrase = phrase;
        }
    }

    /// <summary>A table whose cells fill its rows left to right.</summary>
    public class PdfPTable
    {
        internal int NumColumns { get; private set; }
        internal float[] RelativeWidths { get; private set; }
        internal List<PdfPCell> Cells = new List<PdfPCell>();

        public PdfPTable(int numColumns)
        {
            NumColumns = numColumns;
            RelativeWidths = new float[numColumns];
            for (int i = 0; i < numColumns; i++)
                RelativeWidths[i] = 1;
        }

        public void SetWidths(float[] relativeWidths)
        {
            if (relativeWidths.Length != NumColumns)
                throw new DocumentException("Wrong number of columns.");
            RelativeWidths = relativeWidths;
        }

        public void AddCell(PdfPCell cell)
        {
            Cells.Add(cell);
        }
    }
}

// Stand-in for SautinSoft's PdfVision (not served). Turning a message's text into a PDF is
// handed to PDFsharp; under Mono PDFsharp finds no font by itself, so the DejaVu Sans font of
// Debian's fonts-dejavu-core is handed to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace SautinSoft
{
    public class PdfVision
    {
        public string Serial { get; set; }

        public PageStyleOptions PageStyle { get; private set; }

        public PdfVision()
        {
            PageStyle = new PageStyleOptions();
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
        }

        /// <summary>Writes the text (HTML tags dropped) to a PDF file; 0 on success.</summary>
        public int ConvertTextToPdfFile(string text, string pdfPath)
        {
            string plain = Regex.Replace(Regex.Replace(text ?? string.Empty, "<br\\s*/?>|</p>|</tr>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", string.Empty);
            plain = System.Net.WebUtility.HtmlDecode(plain);
            using (PdfDocument document = new PdfDocument())
            {
                XFont font = new XFont("DejaVu Sans", 10);
                Queue<string> lines = new Queue<string>(Wrap(plain, 95));
                do
                {
                    PdfPage page = document.AddPage();
                    using (XGraphics graphics = XGraphics.FromPdfPage(page))
                        for (double y = 40; y < page.Height.Point - 40 && lines.Count > 0; y += 14)
                            graphics.DrawString(lines.Dequeue(), font, XBrushes.Black, 40, y);
                } while (lines.Count > 0);
                document.Save(pdfPath);
            }
            return 0;
        }

        private static IEnumerable<string> Wrap(string text, int width)
        {
            foreach (string line in text.Replace("\r", string.Empty).Split('\n'))
                for (int start = 0; start == 0 || start < line.Length; start += width)
                    yield return line.Length - start > width ? line.Substring(start, width) : line.Substring(start);
        }

        public class PageStyleOptions
        {
            public PageSizeOptions PageSize { get; private set; }

            public PageStyleOptions() { PageSize = new PageSizeOptions(); }
        }

        public class PageSizeOptions
        {
            /// <summary>Lets the page size follow the text: every page here is A4 portrait.</summary>
            public void Auto() { }
        }

        private class DejaVuFontResolver : IFontResolver
        {
            private const string FontFile = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo("DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(FontFile);
            }
        }
    }
}

/*
 * Checks image-to-PDF output by reading the PDF bytes as Latin-1 text and searching for strings
 * the writer emits. Image makes solid PNGs of a chosen pixel size, PageCount reads the number
 * logged after the end-of-file marker, and the tests look for page sizes written straight after
 * their references and for image placement operators. The last two tests call the writer's
 * TextBuilder and LayoutState types directly.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SautinSoft.PdfVision;
using SkiaSharp;
using Xunit;

namespace PdfVision.Tests
{
    // Images to PDF through the writer engine. The keywords that the engine's own classes hide
    // come back empty, so the tests read what the code computes: the page count that the page tree
    // logs, each page's size after its references, and the page-number text.
    public class ImageToPdfTests
    {
        /// <summary>
        /// A solid red PNG of the given pixel size; only its dimensions matter to the tests.
        /// </summary>
        static byte[] Image(int width, int height)
        {
            using (SKBitmap bitmap = new SKBitmap(width, height))
            {
                bitmap.Erase(new SKColor(200, 30, 30));
                return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
        }

        static string Text(byte[] pdf)
        {
            // Latin-1 maps each byte to exactly one char, so binary streams survive and string
            // offsets match byte offsets.
            return Encoding.Latin1.GetString(pdf);
        }

        /// <summary>
        /// Takes the digits between the marker and the next carriage return and parses them as the
        /// page count.
        /// </summary>
        static int PageCount(string text)
        {
            string marker = "PDF END-OF-FILE ***************";
            int start = text.IndexOf(marker) + marker.Length;
            return int.Parse(text.Substring(start, text.IndexOf('\r', start) - start));
        }

        [Fact]
        public void PagesTakeTheSizesOfTheImages()
        {
            byte[] pdf = new SautinSoft.PdfVision.PdfVision().ConvertImageToPdf(new List<byte[]> { Image(400, 200), Image(100, 300) });

            string text = Text(pdf);
            Assert.StartsWith("%PDF-1.4", text);
            Assert.Equal(2, PageCount(text));
            // 96 pixels are 72 points: 400 x 200 pixels give 300 x 150 points.
            Assert.Contains(" 0 R300150", text);
            // 100 x 300 pixels at 72/96 give 75 x 225 points.
            Assert.Contains(" 0 R75225", text);
            // The image dictionary keeps the pixel size while the page is sized in points.
            Assert.Contains("/Width 400 /Height 200", text);
        }

        [Fact]
        public void AFixedPaperTypeGivesThatPageSize()
        {
            ImageToPdfOptions options = new ImageToPdfOptions();
            options.PageSetup.Orientation = Orientation.Portrait;
            options.PageSetup.PaperType = PaperType.A4;

            byte[] pdf = new SautinSoft.PdfVision.PdfVision().ConvertImageToPdf(Image(2000, 100), options);

            // The expected size is read back from the options rather than typed, so the check
            // follows whatever the A4 setter stores.
            string size = options.PageSetup.PageWidth.ToString(CultureInfo.InvariantCulture) + options.PageSetup.PageHeight.ToString(CultureInfo.InvariantCulture);
            Assert.Contains(" 0 R" + size, Text(pdf));
            // Too wide for the page: shrunk to its width, keeping the proportions.
            Assert.Contains("q 595.276 0 0 29.764 0 812.126 cm /Im0 Do Q", Text(pdf));
        }

        [Fact]
        public void AnAutoPageGrowsByTheMarginsAndScaleWidthAndHeightSizeTheImage()
        {
            // Scale 50 halves the 300-point width to 150, while Height 40 replaces the height
            // outright.
            ImageToPdfOptions options = new ImageToPdfOptions { Scale = 50, Height = 40 };
            options.PageSetup.PageMargins.Left = 10;
            options.PageSetup.PageMargins.Right = 20;
            options.PageSetup.PageMargins.Top = 5;
            options.PageSetup.PageMargins.Bottom = 0;
            // The version set on the converter shows in the header, checked by the last assert.
            SautinSoft.PdfVision.PdfVision vision = new SautinSoft.PdfVision.PdfVision { PdfVersion = SautinSoft.PdfVision.PdfVision.ePdfVersion.PDF_16 };

            string text = Text(vision.ConvertImageToPdf(Image(400, 200), options));

            // Half of 300 points wide, 40 points high as set, placed inside the margins.
            Assert.Contains(" 0 R18045", text);
            // The page is 150 + 10 + 20 = 180 wide and 40 + 5 + 0 = 45 high, with the image at the
            // left margin 10 and the bottom margin 0.
            Assert.Contains("q 150 0 0 40 10 0 cm /Im0 Do Q", text);
            Assert.StartsWith("%PDF-1.6", text);
        }

        [Fact]
        public void PageNumbersAreWrittenOnEveryPage()
        {
            ImageToPdfOptions options = new ImageToPdfOptions();
            // The placeholders are filled per page, so two images must give both strings.
            options.PageNumbering.PageNumbersInBottom = "{pageNumber} of {totalPages}";

            byte[] pdf = new SautinSoft.PdfVision.PdfVision().ConvertImageToPdf(new List<byte[]> { Image(50, 50), Image(60, 60) }, options);

            Assert.Contains("1 of 2", Text(pdf));
            Assert.Contains("2 of 2", Text(pdf));
        }

        [Fact]
        public void FileAndFolderOverloadsReadTheirFiles()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllBytes(Path.Combine(folder, "a.png"), Image(10, 10));
            File.WriteAllBytes(Path.Combine(folder, "b.JPG"), Image(10, 10));
            File.WriteAllBytes(Path.Combine(folder, "c.Png"), Image(10, 10));
            File.WriteAllBytes(Path.Combine(folder, "d.gif"), Image(10, 10));
            string pdf = Path.Combine(folder, "out.pdf");
            SautinSoft.PdfVision.PdfVision vision = new SautinSoft.PdfVision.PdfVision();

            // Four files with mixed-case extensions, one a GIF, give two pages, so the folder
            // overload does not take every file it finds.
            vision.ConvertImageToPdf(folder, pdf);
            Assert.Equal(2, PageCount(Text(File.ReadAllBytes(pdf))));

            // The same output path is overwritten; a GIF and a missing path together are expected
            // to yield one page.
            vision.ConvertImageToPdf(new[] { Path.Combine(folder, "d.gif"), Path.Combine(folder, "missing.png") }, pdf);
            Assert.Equal(1, PageCount(Text(File.ReadAllBytes(pdf))));
        }

        [Fact]
        public void TheTextBufferGrowsFromEmptyAndKeepsBytesInsertedPastItsEnd()
        {
            TextBuilder buffer = new TextBuilder(new byte[0]);
            buffer.AppendString("ab");
            TextBuilder insert = new TextBuilder();
            insert.AppendString("cd");

            // Inserting at 3 when the length is 2 leaves index 2 as a zero byte, so the length
            // becomes 3 + 2 = 5.
            buffer.InsertAt(insert, 3);

            Assert.Equal(5, buffer.Length);
            Assert.Equal(new byte[] { (byte)'a', (byte)'b', 0, (byte)'c', (byte)'d' }, buffer.Data[..buffer.Length]);
        }

        [Fact]
        public void ACopiedLayoutStateKeepsBothLeadingFieldsOfItsSegments()
        {
            LayoutState source = new LayoutState();
            source.Strokes.Add(new Segment(1, 2, 3, 4, 5, 6, 7));
            source.Labels.Add(new Segment(8, 9, 10, 11, 12, 13, 14));
            LayoutState copy = new LayoutState();

            // Each Segment's second constructor argument is read back as bsk after the copy: 2
            // from the strokes and 9 from the labels.
            copy.CopyFrom(source);

            Assert.Equal(2, ((Segment)copy.Strokes[0]).bsk);
            Assert.Equal(9, ((Segment)copy.Labels[0]).bsk);
        }
    }
}

/*
 * Checks HTML-to-PDF conversion by rendering through Chromium and reading the result back with
 * PdfPig. Each test builds its options through Options, converts either HTML code to bytes or an
 * HTML file to a PDF file, then opens the PDF and checks page size, word position or extracted
 * text.
 */
using System;
using System.IO;
using System.Linq;
using SautinSoft.PdfVision;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace PdfVision.Tests
{
    // HTML to PDF through Chromium.
    public class HtmlToPdfTests
    {
        /// <summary>
        /// Every conversion here starts the shared Chromium path, with orientation set before paper
        /// type on the page setup.
        /// </summary>
        static HtmlToPdfOptions Options(PaperType paper, Orientation orientation)
        {
            HtmlToPdfOptions options = new HtmlToPdfOptions { ChromiumBaseDirectory = Chromium.Path };
            options.PageSetup.Orientation = orientation;
            options.PageSetup.PaperType = paper;
            return options;
        }

        /// <summary>
        /// Expected sizes are in points: A4 portrait is 595.28 by 841.89, and Letter landscape
        /// turns 612 by 792 into 792 by 612, so the second row also checks that orientation reaches
        /// Chromium.
        /// </summary>
        [Theory]
        [InlineData(PaperType.A4, Orientation.Portrait, 595.28, 841.89)]
        [InlineData(PaperType.Letter, Orientation.Landscape, 792.0, 612.0)]
        public void HtmlCodeGivesPagesOfTheSetupSize(PaperType paper, Orientation orientation, double width, double height)
        {
            byte[] pdf = new SautinSoft.PdfVision.PdfVision().ConvertHtmlToPdf("<p>Body text</p>", Options(paper, orientation));

            using (PdfDocument document = PdfDocument.Open(pdf))
            {
                Page page = document.GetPage(1);
                // Chromium rounds the page to whole CSS pixels.
                Assert.InRange(page.Width, width - 1, width + 1);
                Assert.InRange(page.Height, height - 1, height + 1);
                Assert.Contains("Body", page.Text);
            }
        }

        [Fact]
        public void MarginsAndHeaderTakeEffect()
        {
            HtmlToPdfOptions options = Options(PaperType.A4, Orientation.Portrait);
            // 144 points is two inches; the word's left edge must then fall between 143 and 150.
            options.PageSetup.PageMargins.Left = 144;
            options.PageSetup.PageMargins.Top = 72;
            options.Header = "<div style=\"font-size:12px\">HeaderMark</div>";

            byte[] pdf = new SautinSoft.PdfVision.PdfVision().ConvertHtmlToPdf("<p style=\"margin:0\">BodyMark</p>", options);

            using (PdfDocument document = PdfDocument.Open(pdf))
            {
                Word body = document.GetPage(1).GetWords().Single(w => w.Text == "BodyMark");
                Assert.InRange(body.BoundingBox.Left, 143, 150);
                // PdfPig measures from the page bottom, so a 72-point top margin puts the word's
                // top at or below 841.89 - 72 = 769.89, with 18 points of room below for line
                // height.
                Assert.InRange(body.BoundingBox.Top, 841.89 - 90, 841.89 - 72);
                Assert.Contains("HeaderMark", document.GetPage(1).Text);
            }
        }

        [Fact]
        public void FileInputAndFileOutputWork()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string html = Path.Combine(folder, "in.html");
            File.WriteAllText(html, "<html><body><p>FromFile</p></body></html>");
            string pdf = Path.Combine(folder, "out.pdf");
            SautinSoft.PdfVision.PdfVision vision = new SautinSoft.PdfVision.PdfVision();

            vision.ConvertHtmlToPdf(html, pdf, Options(PaperType.A4, Orientation.Portrait));

            using (PdfDocument document = PdfDocument.Open(pdf))
                Assert.Contains("FromFile", document.GetPage(1).Text);
            // A relative destination is rejected with a plain Exception, matched by its exact
            // message, while the absolute path above succeeds.
            Exception error = Assert.Throws<Exception>(() => vision.ConvertHtmlToPdf(html, "relative.pdf", Options(PaperType.A4, Orientation.Portrait)));
            Assert.Equal("Destination PDF file is wrong or doesn't exist.", error.Message);
        }
    }
}

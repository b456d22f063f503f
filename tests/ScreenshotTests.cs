/*
 * Renders a fixed green page in Chromium and decodes the returned bytes with SkiaSharp to check
 * image size, pixel colours and format. Options gives each test a 900 x 300 viewport, and the
 * tests then add a clip, a base URL, FullPage or JPEG settings.
 */
using PuppeteerSharp;
using SkiaSharp;
using Xunit;

namespace PdfVision.Tests
{
    // Screenshots through Chromium, with the trial notice that the licence status asks for.
    public class ScreenshotTests
    {
        /// <summary>
        /// No margin and a pure green background make any pixel outside the notice exactly 0, 255,
        /// 0.
        /// </summary>
        const string Page = "<html><body style=\"margin:0;background:#00ff00\"></body></html>";

        static SautinSoft.PdfVision.ScreenshotOptions Options()
        {
            return new SautinSoft.PdfVision.ScreenshotOptions
            {
                ChromiumBaseDirectory = Chromium.Path,
                ViewPortOptions = new ViewPortOptions { Width = 900, Height = 300 }
            };
        }

        [Fact]
        public void PngHasTheViewportSizeTheBackgroundAndTheRedNotice()
        {
            byte[] png = new SautinSoft.PdfVision.PdfVision().GetScreenshot(Page, Options());

            using (SKBitmap bitmap = SKBitmap.Decode(png))
            {
                Assert.Equal(900, bitmap.Width);
                Assert.Equal(300, bitmap.Height);
                // Pixel 450, 250 lies low in the viewport, away from the notice, so it must be
                // pure green.
                Assert.Equal(new SKColor(0, 255, 0), bitmap.GetPixel(450, 250));
                bool red = false;
                // Scans x 10 to 299 and y 15 to 39 for any pure red pixel, stopping at the first
                // one found.
                for (int x = 10; x < 300 && !red; x++)
                    for (int y = 15; y < 40 && !red; y++)
                        red = bitmap.GetPixel(x, y) == new SKColor(255, 0, 0);
                Assert.True(red);
            }
        }

        [Fact]
        public void ClipInPointsGivesAnImageOfTheClipSize()
        {
            SautinSoft.PdfVision.ScreenshotOptions options = Options();
            options.Clip = new SautinSoft.PdfVision.Clip { X = 30, Y = 30, Width = 150, Height = 75 };

            byte[] png = new SautinSoft.PdfVision.PdfVision().GetScreenshot(Page, options);

            using (SKBitmap bitmap = SKBitmap.Decode(png))
            {
                // The clip is in points: 150 x 75 at 96/72 pixels per point gives 200 x 100
                // pixels.
                Assert.Equal(200, bitmap.Width);
                Assert.Equal(100, bitmap.Height);
            }
        }

        [Fact]
        public void FullPageTakesTheWholePageAndBaseUrlResolvesRelativeLinks()
        {
            string folder = System.IO.Directory.CreateTempSubdirectory().FullName;
            using (SKBitmap blue = new SKBitmap(50, 50))
            {
                blue.Erase(new SKColor(0, 0, 255));
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, "blue.png"), blue.Encode(SKEncodedImageFormat.Png, 100).ToArray());
            }
            // The image is stretched to 900 x 1000 CSS pixels, taller than the 300-pixel viewport,
            // so only a full-page shot can be 1000 high.
            string html = "<html><body style=\"margin:0\"><img src=\"blue.png\" style=\"display:block;width:900px;height:1000px\"></body></html>";
            SautinSoft.PdfVision.ScreenshotOptions options = Options();
            // The trailing slash makes blue.png resolve inside the folder rather than beside it.
            options.BaseUrl = new System.Uri(folder + "/").AbsoluteUri;
            SautinSoft.PdfVision.PdfVision vision = new SautinSoft.PdfVision.PdfVision();

            using (SKBitmap full = SKBitmap.Decode(vision.GetScreenshot(html, options)))
            {
                Assert.Equal(1000, full.Height);
                // A blue pixel at y 900 shows both that the capture went past the viewport and
                // that the relative image loaded.
                Assert.Equal(new SKColor(0, 0, 255), full.GetPixel(450, 900));
            }
            // The first shot was 1000 high with FullPage untouched, so turning it off here is what
            // limits the height to the viewport.
            options.FullPage = false;
            using (SKBitmap viewport = SKBitmap.Decode(vision.GetScreenshot(html, options)))
                Assert.Equal(300, viewport.Height);
        }

        [Fact]
        public void JpegWithQualityGivesJpegBytes()
        {
            SautinSoft.PdfVision.ScreenshotOptions options = Options();
            options.Type = ScreenshotType.Jpeg;
            options.Quality = 80;

            byte[] jpeg = new SautinSoft.PdfVision.PdfVision().GetScreenshot(Page, options);

            // Every JPEG file begins with the bytes FF D8 FF.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, jpeg[..3]);
        }
    }
}

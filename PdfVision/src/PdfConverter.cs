using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PuppeteerSharp;
using SautinSoft.PdfVision;

/// <summary>
/// Renders HTML in headless Chromium, through PuppeteerSharp, to PDF or to an image. The input is
/// a URL, the path of an HTML file, or HTML code. Chromium is started for each conversion and
/// closed after it, also when it fails.
/// </summary>
internal sealed class PdfConverter
{
    private string serial;

    public PdfConverter(string serial)
    {
        this.serial = serial;
    }

    /// <summary>
    /// The platform this process runs on.
    /// </summary>
    public static Platform GetPlatform()
    {
        return new BrowserFetcher().Platform;
    }

    /// <summary>
    /// The default Chromium location: the folder "Local Chromium" under the working directory.
    /// </summary>
    public static string GetChromiumExecutablePath()
    {
        return new DirectoryInfo("Local Chromium").FullName;
    }

    public async Task<byte[]> HtmlToPdf(string inputHtml, HtmlToPdfOptions options)
    {
        options = options ?? new HtmlToPdfOptions();
        await using (IBrowser browser = await Launch(options.ChromiumBaseDirectory, options.ChromiumRevision))
        {
            IPage page = await Open(browser, inputHtml, options.BaseUrl, options.ViewPortOptions);
            PageSetup setup = options.PageSetup;
            bool headerFooter = !string.IsNullOrEmpty(options.Header) || !string.IsNullOrEmpty(options.Footer);
            PdfOptions pdf = new PdfOptions
            {
                // The setup is in points and already follows the orientation; Chromium takes
                // inches.
                Width = Inches(setup.PageWidth),
                Height = Inches(setup.PageHeight),
                MarginOptions = new PuppeteerSharp.Media.MarginOptions
                {
                    Left = Inches(setup.PageMargins.Left),
                    Top = Inches(setup.PageMargins.Top),
                    Right = Inches(setup.PageMargins.Right),
                    Bottom = Inches(setup.PageMargins.Bottom)
                },
                PrintBackground = options.PrintBackground,
                Scale = options.Scale,
                DisplayHeaderFooter = headerFooter,
                // An empty template would show Chromium's own, so an empty element stands in.
                HeaderTemplate = string.IsNullOrEmpty(options.Header) ? "<span></span>" : options.Header,
                FooterTemplate = string.IsNullOrEmpty(options.Footer) ? "<span></span>" : options.Footer
            };
            return await page.PdfDataAsync(pdf);
        }
    }

    public async Task<byte[]> HtmlToPdf(string inputHtml, SautinSoft.PdfVision.ScreenshotOptions options)
    {
        options = options ?? new SautinSoft.PdfVision.ScreenshotOptions();
        await using (IBrowser browser = await Launch(options.ChromiumBaseDirectory, options.ChromiumRevision))
        {
            IPage page = await Open(browser, inputHtml, options.BaseUrl, options.ViewPortOptions);
            PuppeteerSharp.ScreenshotOptions screenshot = new PuppeteerSharp.ScreenshotOptions
            {
                FullPage = options.Clip == null && options.FullPage,
                OmitBackground = options.OmitBackground,
                Type = options.Type,
                // Chromium takes a quality for JPEG only.
                Quality = options.Type == ScreenshotType.Jpeg ? options.Quality : null
            };
            if (options.Clip != null)
            {
                // The clip is in points; Chromium takes CSS pixels.
                screenshot.Clip = new PuppeteerSharp.Media.Clip
                {
                    X = Pixels(options.Clip.X),
                    Y = Pixels(options.Clip.Y),
                    Width = Pixels(options.Clip.Width),
                    Height = Pixels(options.Clip.Height),
                    Scale = options.Clip.Scale
                };
            }
            return await page.ScreenshotDataAsync(screenshot);
        }
    }

    /// <summary>
    /// Starts headless Chromium. A chromiumPath that names a file is the executable; otherwise it
    /// is a folder that holds the given revision, which is downloaded into it when missing.
    /// </summary>
    private static async Task<IBrowser> Launch(string chromiumPath, string revision)
    {
        string executable = chromiumPath;
        if (!File.Exists(chromiumPath))
        {
            BrowserFetcher fetcher = new BrowserFetcher(new BrowserFetcherOptions { Browser = SupportedBrowser.Chromium, Path = chromiumPath }, null);
            if (!fetcher.GetInstalledBrowsers().Any(b => b.BuildId == revision))
                await fetcher.DownloadAsync(revision);
            executable = fetcher.GetExecutablePath(revision);
        }
        return await Puppeteer.LaunchAsync(new LaunchOptions
        {
            Headless = true,
            ExecutablePath = executable,
            Browser = SupportedBrowser.Chromium,
            Args = new[] { "--no-sandbox" }
        });
    }

    /// <summary>
    /// Opens a URL or an existing file as a page; anything else is set as the page's content, with
    /// baseUrl, when given, as the base of its relative links.
    /// </summary>
    private static async Task<IPage> Open(IBrowser browser, string inputHtml, string baseUrl, ViewPortOptions viewPort)
    {
        IPage page = await browser.NewPageAsync();
        await page.SetViewportAsync(viewPort);
        Uri uri;
        if (File.Exists(inputHtml))
            await page.GoToAsync(new Uri(Path.GetFullPath(inputHtml)).AbsoluteUri);
        else if (Uri.TryCreate(inputHtml, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFile))
            await page.GoToAsync(uri.AbsoluteUri);
        else
        {
            // The content replaces the page at baseUrl, so its relative links resolve there and it
            // may load files when baseUrl is a file URL.
            if (!string.IsNullOrEmpty(baseUrl))
                await page.GoToAsync(baseUrl);
            await page.SetContentAsync(inputHtml);
        }
        return page;
    }

    private static string Inches(double points)
    {
        return LengthUnitConverter.Convert(points, LengthUnit.Point, LengthUnit.Inch).ToString(CultureInfo.InvariantCulture) + "in";
    }

    private static decimal Pixels(decimal points)
    {
        return (decimal)LengthUnitConverter.Convert((double)points, LengthUnit.Point, LengthUnit.Pixel);
    }
}

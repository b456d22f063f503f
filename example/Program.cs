using System;
using System.IO;
using System.Linq;
using SautinSoft.PdfVision;

namespace Example
{
    /// <summary>
    /// Runs one job of the library on the paths given on the command line:
    ///   html2pdf INPUT OUTPUT.pdf      (INPUT: HTML file, URL or HTML code)
    ///   screenshot INPUT OUTPUT.png
    ///   images2pdf OUTPUT.pdf IMAGE...
    ///   merge OUTPUT.pdf INPUT.pdf...
    ///   split INPUT.pdf OUTPUT-FOLDER
    /// Chromium is the executable that CHROMIUM_PATH names, /usr/bin/chromium when it is not set.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            PdfVision pdfVision = new PdfVision();
            string chromium = Environment.GetEnvironmentVariable("CHROMIUM_PATH") ?? "/usr/bin/chromium";
            switch (args.Length < 3 ? string.Empty : args[0])
            {
                case "html2pdf":
                    pdfVision.ConvertHtmlToPdf(args[1], Path.GetFullPath(args[2]), new HtmlToPdfOptions { ChromiumBaseDirectory = chromium });
                    return 0;
                case "screenshot":
                    pdfVision.GetScreenshot(args[1], Path.GetFullPath(args[2]), new ScreenshotOptions { ChromiumBaseDirectory = chromium });
                    return 0;
                case "images2pdf":
                    pdfVision.ConvertImageToPdf(args.Skip(2).ToArray(), args[1]);
                    return 0;
                case "merge":
                    return pdfVision.MergePdf(args.Skip(2).ToArray(), args[1]);
                case "split":
                    return pdfVision.SplitPdf(args[1], args[2]);
                default:
                    Console.Error.WriteLine("usage: html2pdf|screenshot INPUT OUTPUT | images2pdf|merge OUTPUT INPUT... | split INPUT.pdf FOLDER");
                    return 64;
            }
        }
    }
}

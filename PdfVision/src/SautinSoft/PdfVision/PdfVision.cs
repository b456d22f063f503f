using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using PuppeteerSharp;
using System.Text.RegularExpressions;
using SkiaSharp;

namespace SautinSoft.PdfVision
{
    public class PdfVision
    {
        /// <summary>
        /// A static field, so one license value applies to every PdfVision instance in the process.
        /// </summary>
        private static string serial;
        [Obsolete]
        public static string Serial
        {
            get
            {
                return serial;
            }
            set
            {
                serial = value;
            }
        }

        /// <summary>
        /// Stores the key in the same static Serial that every converter reads when it is created.
        /// Call this before any conversion.
        /// </summary>
        public static void SetLicense(string license)
        {
            Serial = license;
        }

        ePdfVersion pdfv = ePdfVersion.PDF_14;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfVision()
        {
        }

        /// <summary>
        /// Convert HTML code to PDF.
        /// </summary>
        /// <param name="inputHtml">Source HTML-code. Source formatting can consist CSS.
        /// HTML5 tags are supported! We recommend HTML-Code formatting which will be appropriate for PDF.
        /// That means: only PDF-JPEG, PDF-PNG, PDF-GIF as images and only PDF-Fonts.</param>
        /// <param name="options">[OPTIONAL] Option. <see cref="HtmlToPdfOptions"/></param>
        /// <returns>Saved PDF in memory, memory volume in bytes.</returns>
        public byte[] ConvertHtmlToPdf(string inputHtml, HtmlToPdfOptions options = null)
        {
            // The converter is built per call with the current Serial. .Result blocks until the
            // asynchronous browser conversion finishes, and a failure inside it comes back wrapped
            // in an AggregateException.
            PdfConverter writer = new PdfConverter(PdfVision.Serial);
            return writer.HtmlToPdf(inputHtml, options).Result;
        }
        /// <summary>
        /// Convert HTML code to PDF.
        /// </summary>
        /// <param name="inputHtml">Source HTML-code. Source formatting can consist CSS.
        /// HTML5 tags are supported! We recommend HTML-Code formatting which will be appropriate for PDF.
        /// That means: only PDF-JPEG, PDF-PNG, PDF-GIF as images and only PDF-Fonts.</param>
        /// <param name="outputPdfFile">Destination PDF file.</param>
        /// <param name="options">[OPTIONAL] Option. <see cref="HtmlToPdfOptions"/></param>
        public void ConvertHtmlToPdf(string inputHtml, string outputPdfFile, HtmlToPdfOptions options = null)
        {
            // Convert your HTML.
            byte[] pdf = this.ConvertHtmlToPdf(inputHtml, options);

            // Save the PDF to disk.
            if (!Path.IsPathRooted(outputPdfFile))
                throw new Exception("Destination PDF file is wrong or doesn't exist.");
            else
                File.WriteAllBytes(outputPdfFile, pdf);
        }

        /// <summary>
        /// Creates a screenshot from HTML code or HTML file.
        /// </summary>
        /// <param name="inputHtml">Source HTML-code. Source formatting can consist CSS. HTML5 tags are supported!</param>
        /// <param name="options">[OPTIONAL] Option. <see cref="ScreenshotOptions"/></param>
        /// <returns>Bytes with image in .PNG or .JPG  format.</returns>
        public byte[] GetScreenshot(string inputHtml, ScreenshotOptions options = null)
        {
            PdfConverter writer = new PdfConverter(PdfVision.Serial);
            byte[] retval = writer.HtmlToPdf(inputHtml, options).Result;
            // A null result is returned at once, before any license marking or JPEG encoding.
            if (retval == null)
                return null;
            var status = FileProbe.GetLicenseStatus(PdfVision.Serial);
            // The notice is drawn before any JPEG re-encode, so it ends up in either output
            // format.
            if (status != FileCheckResult.Full)
                retval = Demo(retval, status);

            // JPEG re-encoding happens only when Type is Jpeg and Quality has a value. A Jpeg
            // request with a null Quality returns the bytes as the converter produced them, and
            // after the license notice those bytes are PNG.
            if (options != null && options.Type == ScreenshotType.Jpeg)
                if (options.Quality != null)
                {
                    using (MemoryStream ms = new MemoryStream(retval))
                    using (SKBitmap bmp = SKBitmap.Decode(ms))
                        retval = ToJpeg(bmp, options.Quality.Value);
                }
            return retval;
        }

        /// <summary>
        /// Decodes the image, draws the red notice in 24-point Arial at the top left, and always
        /// encodes the result as PNG, whatever the input format was.
        /// </summary>
        static byte[] Demo(byte[] retval, FileCheckResult status)
        {
            using (MemoryStream ms = new MemoryStream(retval))
            using (SKBitmap bmp = SKBitmap.Decode(ms))
            using (SKCanvas canvas = new SKCanvas(bmp))
            {
                SKPaint paint = new SKPaint(new SKFont(SKTypeface.FromFamilyName("Arial"), 24));
                paint.Color = new SKColor(255, 0, 0);
                // FileCheckResult.None draws two generic lines. Any other status other than Full
                // shows the expiration text that FileProbe returns.
                if (status == FileCheckResult.None)
                {
                    canvas.DrawText("Demo mode: position of text is exactly the same as in full version.", 10, 35, paint);
                    canvas.DrawText("The final size of output document not defined in trial.", 10, 80, paint);
                }
                else
                {
                    string lDay, licinfo, lHour;
                    lDay = licinfo = lHour = string.Empty;
                    FileProbe.GetLicenseInfo(out lDay, out licinfo, out lHour);
                    canvas.DrawText("Demo mode: expiration date of your trial: " + licinfo + ".", 10, 35, paint);
                }
                MemoryStream screenshot = new MemoryStream();
                bmp.Encode(screenshot, SKEncodedImageFormat.Png, 100);
                return screenshot.ToArray();
            }
        }

        /// <summary>
        /// Quality is clamped to the range 1 to 100, so 0 becomes 1 and 150 becomes 100.
        /// </summary>
        static byte[] ToJpeg(SKBitmap bitmap, int qualityPercent)
        {
            if (qualityPercent < 1)
                qualityPercent = 1;
            if (qualityPercent > 100)
                qualityPercent = 100;
            byte[] result = null;
            using (
            var bitmap24 = new SKBitmap(bitmap.Width, bitmap.Height, false))
            {
                using (SKCanvas canvas = new SKCanvas(bitmap24))
                {
                    // JPEG has no alpha channel, so the source is painted over white. Transparent
                    // areas then come out white instead of in an undefined colour.
                    canvas.Clear(new SKColor(255, 255, 255));
                    canvas.DrawBitmap(bitmap, 0, 0);
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    bitmap24.Encode(ms, SKEncodedImageFormat.Jpeg, qualityPercent);
                    result = ms.ToArray();
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a screenshot from HTML code or HTML file.
        /// </summary>
        /// <param name="inputHtml">Source HTML-code. Source formatting can consist CSS. HTML5 tags are supported!</param>
        /// <param name="outputImageFile">Destination image file. Name of image file can consist following extensions: .PNG, .JPG.</param>
        /// <param name="options">[OPTIONAL] Option. <see cref="ScreenshotOptions"/></param>
        public void GetScreenshot(string inputHtml, string outputImageFile, ScreenshotOptions options = null)
        {
            byte[] image = this.GetScreenshot(inputHtml, options);
            File.WriteAllBytes(outputImageFile, image);
        }


        #region ConvertRasterImageToPdf

        /// <summary>
        /// Combine image in PDF document.
        /// </summary>
        /// <param name="image">Image [of the following type: .jpg, .jpeg, .png, .tif, .tiff, .bmp, .exr]. In memory.</param>
        /// <param name="pdfFile">A destination PDF file.</param>
        /// <param name="options">[OPTIONAL] Options of conversion to PDF from image.</param>
        public void ConvertImageToPdf(Byte[] image, String pdfFile, ImageToPdfOptions options = null)
        {            
            // Save the PDF to disk.
            File.WriteAllBytes(pdfFile, ConvertImageToPdf(new List<byte[]> { image }, options));
        }

        /// <summary>
        /// Combine image files in PDF document.
        /// </summary>
        /// <param name="imageDataCollection">Collection of images [of the following type: .jpg, .jpeg, .png, .tif, .tiff, .bmp, .exr]. In memory.</param>
        /// <param name="pdfFile">A destination PDF file.</param>
        /// <param name="options">[OPTIONAL] Options of conversion to PDF from image.</param>
        public void ConvertImageToPdf(List<Byte[]> imageDataCollection, String pdfFile, ImageToPdfOptions options = null)
        {
           
            // Save the PDF to disk.
            File.WriteAllBytes(pdfFile, ConvertImageToPdf(imageDataCollection, options));
        }

        /// <summary>
        /// Combine image into PDF.
        /// </summary>
        /// <param name="image">Image [of the following type: .jpg, .jpeg, .png, .tif, .tiff, .bmp, .exr]. In memory.</param>
        /// <param name="options">[OPTIONAL] Options of conversion to PDF from image.</param>
        /// <returns>PDF in memory (byte[]).</returns>
        public byte[] ConvertImageToPdf(Byte[] image, ImageToPdfOptions options = null)
        {
            return ConvertImageToPdf(new List<byte[]> { image }, options);            
        }

        /// <summary>
        /// Combine images into PDF.
        /// </summary>
        /// <param name="imageDataCollection">Collection of images [of the following type: .jpg, .jpeg, .png, .tif, .tiff, .bmp, .exr]. In memory.</param>
        /// <param name="options">[OPTIONAL] Options of conversion to PDF from image.</param>
        /// <returns>PDF in memory (byte[]).</returns>
        public byte[] ConvertImageToPdf(List<Byte[]> imageDataCollection, ImageToPdfOptions options = null)
        {
            // Copies the list into an ArrayList because the writer takes an ArrayList. A null
            // collection throws at the foreach.
            ArrayList al = new ArrayList();
            foreach (byte[] imageData in imageDataCollection)
            {
                al.Add(imageData);
            }

            // Process the input image.
            ImageToPdfWriter i2p = new ImageToPdfWriter(options, PdfVision.Serial);
            i2p.SetMainOptionsFromVision(this.PdfVersion);

            TextBuilder pdfpage = null;
            TextBuilder doc = new TextBuilder();

            // The index starts at -1 and goes up by one on each call. The writer signals the end
            // by returning null, and each page it returns is appended in order.
            int i = -1;
            while (true)
            {
                pdfpage = i2p.ConvertImageToPdf(al, options, i);
                if (pdfpage == null)
                    break;
                doc.AppendBuffer(pdfpage);
                pdfpage = null;
                i++;
            }

            return doc.ToArray();
        }

        #endregion

        #region ConvertRasterImageToPdf - Files

        public void ConvertImageToPdf(String imageFolder, String pdfFile, ImageToPdfOptions options = null)
        {
            // Only these exact extension spellings are accepted, so mixed case such as ".Jpg" is
            // left out. The files are taken in the order Directory.GetFiles returns them.
            string[] formats = new string[] { ".jpg", ".JPG", ".jpeg", ".JPEG",
                ".png", ".PNG", ".tif", ".TIF", ".tiff", ".TIFF", ".bmp", ".BMP"        };

            string[] files = Directory.GetFiles(imageFolder).Where(f => formats.Contains(Path.GetExtension(f))).ToArray();
            // Save the PDF to disk.
            ConvertImageToPdf(files, pdfFile, options);
        }
        /// <summary>
        /// Convert from image to pdf.
        /// </summary>
        /// <param name="imageFiles">Input raster files: BMP, GIF, JPEG, PNG, TIFF. Multipage TIFF is supported.</param>
        /// <param name="pdfFile">The resulted PDF file.</param>
        /// <param name="options">[OPTIONAL]</param>
        public void ConvertImageToPdf(String[] imageFiles, String pdfFile, ImageToPdfOptions options = null)
        {
            // Process the input image.
            List<byte[]> imageDataCollection = new List<byte[]>();
            foreach (var imageFile in imageFiles)
            {
                // Paths that do not exist are skipped without an error, so the PDF can have fewer
                // pages than the number of paths given.
                if (File.Exists(imageFile))
                {
                    imageDataCollection.Add(File.ReadAllBytes(imageFile));
                }
            }
            byte[] pdf = ConvertImageToPdf(imageDataCollection, options);
            File.WriteAllBytes(pdfFile, pdf);
        }
        #endregion

        #region SplitPdf

        /// <summary>
        /// Split resulted PDF by pages.
        /// </summary>
        /// <param name="inpFile">PDF file. For example: "c:\1.pdf".</param>
        /// <param name="outFolder">The folder into which PDF file will be splitted.</param>
        /// <returns></returns>
        public int SplitPdf(String inpFile, String outFolder)
        {
            DirectoryInfo destination = new DirectoryInfo(outFolder);

            if (!destination.Exists)
            {
                try
                {
                    destination.Create();
                }
                catch (Exception)
                {
                    // destfolder doesn't exist
                    return 2;
                }
            }

            PdfReader pdfDocument = new PdfReader();

            try
            {
                pdfDocument.LoadFromFile(inpFile);
            }
            catch (Exception)
            {
                return 1;
            }

            foreach (int i in pdfDocument.ParsePageRange())
            {
                String outputfile = Path.GetFileName(pdfDocument.SourcePath);
                // Every ".pdf" in the file name is replaced, with case ignored, by a page suffix.
                // The number is the index plus one, padded to four digits, so index 0 of "a.pdf"
                // becomes "a_page0001.pdf".
                outputfile = Regex.Replace(outputfile, @"\.pdf", "_page" + (i + 1).ToString("0000") + ".pdf", RegexOptions.IgnoreCase);
                // File.Create truncates an existing file of the same name.
                using var outFs = File.Create(Path.Combine(outFolder, outputfile));


                // Each page gets its own writer and its own source stream, so each output file
                // holds exactly one page.
                PdfStreamWriter writer = new PdfStreamWriter(outFs, PdfVersion);
                using FileStream fs = File.OpenRead(pdfDocument.SourcePath);
                writer.MergeToNewDoc(fs, new int[] { i });
                writer.Merge();
                fs.Close();
                outFs.Close();
            }
            return 0;
        }
        #endregion

        public ePdfVersion PdfVersion { get { return pdfv; } set { pdfv = value; } }

        #region MergePdf

        /// <summary>
        /// Merge PDF files.
        /// </summary>
        /// <param name="inpFiles">Input PDF files.</param>
        /// <param name="outFile">The resulted PDF file.</param>
        /// <returns></returns>
        public int MergePdf(String[] inpFiles, String outFile)
        {
            int retVal = 0;

            Stream output = null;

            try
            {
                output = new FileStream(outFile, FileMode.Create, FileAccess.Write);
            }
            catch (Exception)
            {
                retVal = 2;
                return retVal;
            }

            PdfStreamWriter writer = new PdfStreamWriter(output , PdfVersion);
            foreach (String f in inpFiles)
            {
                PdfReader pdfDocument = new PdfReader();
                try
                {
                    pdfDocument.LoadFromFile(f);
                }
                catch (Exception)
                {
                    // A file that cannot be loaded is skipped, and the merge goes on with the
                    // remaining inputs. Code 4 is returned only if the final merge succeeds.
                    retVal = 4;
                    continue;
                }

                FileStream fs = null;

                try
                {
                    fs = File.OpenRead(pdfDocument.SourcePath);
                }
                catch (Exception)
                {
                    output.Close();
                    retVal = 1;
                    return retVal;
                }

                writer.MergeToNewDoc(fs, pdfDocument.ParsePageRange());
                fs.Close();
            }

            try
            {
                writer.Merge();
                return retVal;
            }
            catch
            {
                return 3;
            }
            finally
            {
                output.Close();
            }
        }

        /// <summary>
        /// Merge PDFs.
        /// </summary>
        /// <param name="sourceFile">It is supposed that this is a large PDF.</param>
        /// <param name="destFile">Smaller PDF which will be added to a small.</param>
        /// <returns></returns>
        public int MergePdf(String sourceFile, String destFile)
        {
            // The output is built in memory because destFile is also an input. It can only be
            // overwritten after both files have been read.
            MemoryStream output = new MemoryStream();
            PdfStreamWriter writer = new PdfStreamWriter(output, PdfVersion);

            PdfReader pdfDocument = new PdfReader();

            pdfDocument.LoadFromFile(sourceFile);
            FileStream fs = File.OpenRead(pdfDocument.SourcePath);
            writer.MergeToNewDoc(fs, pdfDocument.ParsePageRange());
            fs.Close();
            try
            {
                pdfDocument.LoadFromFile(destFile);
                fs = File.OpenRead(pdfDocument.SourcePath);
                writer.MergeToNewDoc(fs, pdfDocument.ParsePageRange());
                fs.Close();
            }
            catch (Exception)
            {
                fs.Close();
                return 2;
            }

            try
            {
                writer.Merge();
            }
            catch
            {
                return 3;
            }

            // The second file, destFile, is replaced by the merged document, with the first file's
            // pages placed before its own.
            File.WriteAllBytes(destFile, output.ToArray());
            return 0;
        }

        /// <summary>
        /// Merge PDFs.
        /// </summary>
        /// <param name="inpFiles">Input PDF files.</param>
        /// <returns>PDF in memory (byte[]).</returns>
        public byte[] MergePdf(String[] inpFiles)
        {
            PdfReader pdfDocument;
            MemoryStream output = new MemoryStream();
            PdfStreamWriter writer = new PdfStreamWriter(output, PdfVersion);

            // Inputs that cannot be loaded are skipped without notice. If the final merge fails,
            // the method returns null instead of throwing.
            foreach (String f in inpFiles)
            {
                pdfDocument = new PdfReader();
                try
                {
                    pdfDocument.LoadFromFile(f);
                }
                catch (Exception)
                {
                    continue;
                }

                FileStream fs = File.OpenRead(pdfDocument.SourcePath);
                writer.MergeToNewDoc(fs, pdfDocument.ParsePageRange());
                fs.Close();
            }
            try
            {
                writer.Merge();
                return output.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Merge PDFs.
        /// </summary>
        /// <param name="pdfBytesCollection">Input collection of PDFs.</param>
        /// <returns>PDF in memory (byte[]).</returns>
        public byte[] MergePdf(List<Byte[]> pdfBytesCollection)
        {
            PdfReader pdfDocument;
            MemoryStream output = new MemoryStream();
            PdfStreamWriter writer = new PdfStreamWriter(output, PdfVersion);

            // Byte arrays that cannot be loaded are skipped, and the rest keep their list order.
            // If the final merge fails, the method returns null.
            for (int i = 0; i < pdfBytesCollection.Count; i++)
            {
                pdfDocument = new PdfReader();
                try
                {
                    pdfDocument.LoadFromBytes(pdfBytesCollection[i]);
                }
                catch (Exception)
                {
                    continue;
                }

                MemoryStream fs = new MemoryStream(pdfBytesCollection[i]);
                writer.MergeToNewDoc(fs, pdfDocument.ParsePageRange());
                fs.Close();
            }
            try
            {
                writer.Merge();
                return output.ToArray();
            }
            catch
            {
                return null;
            }
        }
        #endregion MergePdf

        /// <summary>
        /// The Chromium build number to download for each platform. An unknown platform gets the
        /// Windows build.
        /// </summary>
        internal static string GetChromiumRevision()
        {
            switch (PdfConverter.GetPlatform())
            {
                case Platform.Linux: return "722234";
                case Platform.MacOS: return "744921";
                case Platform.Win64:
                default:
                    return "722234";
            }
        }

        /// <summary>
        /// The integer values are given explicitly. Keep them unchanged if anything stores or
        /// compares these values as numbers.
        /// </summary>
        public enum ePdfVersion : int
        {
            PDF_A = 0,
            PDF_13 = 1,
            PDF_14 = 2,
            PDF_15 = 3,
            PDF_16 = 4,
        }
    }
}

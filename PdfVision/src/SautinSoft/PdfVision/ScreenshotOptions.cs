using System;

using PuppeteerSharp;
using PuppeteerSharp.Media;

namespace SautinSoft.PdfVision
{
    /// <summary>
    /// Browser and capture settings for GetScreenshot. The default is a full-page PNG with no clip
    /// and the page background kept.
    /// </summary>
    public class ScreenshotOptions
    {
        private string chromiumBaseDirectory;
        private string chromiumRevision;
        private string baseUrl;

        private ViewPortOptions viewPortOptions;
        private Clip clip;
        private bool fullPage;
        private bool omitBackground;
        private ScreenshotType type;
        private int? quality;

        /// <summary>
        /// Initialize.
        /// </summary>
        public ScreenshotOptions()
        {
            // The Chromium path and revision are resolved when the object is constructed, using
            // the current platform.
            this.ChromiumBaseDirectory = PdfConverter.GetChromiumExecutablePath();
            this.BaseUrl = null;
            this.ChromiumRevision = PdfVision.GetChromiumRevision();

            this.ViewPortOptions = new ViewPortOptions();
            this.Clip = null;
            this.FullPage = true;
            this.OmitBackground = false;

            this.Type = ScreenshotType.Png;
            // Null means the JPEG path keeps the converter's output, and no quality re-encode
            // happens.
            this.Quality = null;
        }

        #region Chromium-related

        /// <summary>
        /// Gets or sets full path to Chromium Application.
        /// </summary>
        /// <value>
        ///  "C:\Chromium.app\Contents\MacOS\Chromium"
        /// </value>
        public string ChromiumBaseDirectory
        {
            get { return this.chromiumBaseDirectory; }
            set { this.chromiumBaseDirectory = value; }
        }

        /// <summary>
        /// Gets or sets Chromium Revision.
        /// </summary>
        public string ChromiumRevision
        {
            get { return this.chromiumRevision; }
            set { this.chromiumRevision = value; }
        }

        /// <summary>
        /// Gets or sets base URL, for example: "file:///c:/path/";
        /// </summary>
        public string BaseUrl
        {
            get { return this.baseUrl; }
            set { this.baseUrl = value; }
        }

        #endregion

        public ViewPortOptions ViewPortOptions
        {
            get { return this.viewPortOptions; }
            set { this.viewPortOptions = value; }
        }

        /// <summary>
        /// An object that can specify clipping of the pdf.
        /// Should have the following fields: x:"number": x-coordinate of top-left corner of clip area, y:"number": y-coordinate of top-left corner of clip area, width:"number": width of clipping area, height:"number": height of clipping area
        /// </summary>
        public Clip Clip
        {
            get { return this.clip; }
            set { this.clip = value; }
        }

        /// <summary>
        /// Gets or sets, omitted if `clip` is specified.
        /// Default: false.
        /// If set to "true", it will take a screenshot of the full page.
        /// </summary>
        public bool FullPage
        {
            get { return this.fullPage; }
            set { this.fullPage = value; }
        }

        public bool OmitBackground
        {
            get { return this.omitBackground; }
            set { this.omitBackground = value; }
        }

        /// <summary>
        /// Gets or sets type of image in the PDF: png or jpeg.
        /// </summary>
        public ScreenshotType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Quality of Jpeg images in PDF. [Relevant for JPEG screenshots only]. From 1 to 100. May be NULL, if we do not need this setting.
        /// </summary>
        public int? Quality
        {
            get { return this.quality; }
            set { this.quality = value; }
        }
    }
}

using System;

using PuppeteerSharp;

namespace SautinSoft.PdfVision
{
	/// <summary>
	/// Settings for rendering HTML to PDF through Chromium.
	/// </summary>
	public class HtmlToPdfOptions
	{
		private string chromiumRevision;

		private string chromiumBaseDirectory;

		private string baseUrl;

		private PageSetup pageSetup;

		private bool printBackground;

		private decimal scale;

		private string header;

		private string footer;

		private ViewPortOptions viewPortOptions;

		//
		// Summary:
		//     When this option set you use certain Chromium revision, in other case will use latest for
		//     current system.
		public string ChromiumRevision
		{
			get
			{
				return chromiumRevision;
			}
			set
			{
				chromiumRevision = value;
			}
		}

		//
		// Summary:
		//     When this option set you use Chromium from specific directory, in other case will
		//     use Chromium from global cache.
		//     dir/{ChromiumRevision}/...
		public string ChromiumBaseDirectory
		{
			get
			{
				return chromiumBaseDirectory;
			}
			set
			{
				chromiumBaseDirectory = value;
			}
		}

		//
		// Summary:
		//     Gets or sets the base url for resources containing relative links (helpful only
		//     for loading HTML from string)
		public string BaseUrl
		{
			get
			{
				return baseUrl;
			}
			set
			{
				baseUrl = value;
			}
		}

		//
		// Summary:
		//     Page setup
		public PageSetup PageSetup
		{
			get
			{
				return pageSetup;
			}
			set
			{
				pageSetup = value;
			}
		}

		//
		// Summary:
		//     Pass true to print background from HTML page to PDF
		public bool PrintBackground
		{
			get
			{
				return printBackground;
			}
			set
			{
				printBackground = value;
			}
		}

		//
		// Summary:
		//     Gets or sets page rendering contents scale
		public decimal Scale
		{
			get
			{
				return scale;
			}
			set
			{
				// The bounds are 0.1 and 2.0 inclusive. A value outside them throws and leaves the
				// previous scale in place.
				if (value >= new decimal(1, 0, 0, false, (byte)1) && value <= new decimal(20, 0, 0, false, (byte)1))
				{
					scale = value;
					return;
				}
				throw new ArgumentOutOfRangeException(StringTable.GetString(-485966198));
			}
		}

		//
		// Summary:
		//     Gets or sets the header for the printed document
		public string Header
		{
			get
			{
				return header;
			}
			set
			{
				header = value;
			}
		}

		//
		// Summary:
		//     Gets or sets the footer for the printed document
		public string Footer
		{
			get
			{
				return footer;
			}
			set
			{
				footer = value;
			}
		}

		//
		// Summary:
		//     Part "viewport" in Headless mode https://chromedevtools.github.io/devtools-protocol/tot/Page/#method-captureScreenshot
		public ViewPortOptions ViewPortOptions
		{
			get
			{
				return viewPortOptions;
			}
			set
			{
				viewPortOptions = value;
			}
		}

		//
		// Summary:
		//     Initializes a new instance of the HtmlToPdfOptions class
		public HtmlToPdfOptions()
		{
			// The directory and revision are resolved each time an instance is built, not when a
			// conversion runs.
			ChromiumBaseDirectory = PdfConverter.GetChromiumExecutablePath();
			BaseUrl = null;
			ChromiumRevision = PdfVision.GetChromiumRevision();
			PageSetup = new PageSetup();
			PrintBackground = true;
			// The default scale is 1.0, which must stay inside the 0.1–2.0 range the setter
			// enforces.
			Scale = new decimal(10, 0, 0, false, (byte)1);
			// Empty strings rather than null.
			Header = string.Empty;
			Footer = string.Empty;
			ViewPortOptions = new ViewPortOptions();
		}
	}
}

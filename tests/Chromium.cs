using System;

namespace PdfVision.Tests
{
    // The tests start the Chromium executable that CHROMIUM_PATH names, Debian's /usr/bin/chromium
    // when it is not set.
    internal static class Chromium
    {
        public static readonly string Path = Environment.GetEnvironmentVariable("CHROMIUM_PATH") ?? "/usr/bin/chromium";
    }
}

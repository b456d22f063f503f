using System;

namespace PdfVision.Tests
{
    // No machine here can download Chromium: the tests run the executable that CHROMIUM_PATH names,
    // Debian's /usr/bin/chromium when it is not set.
    internal static class Chromium
    {
        public static readonly string Path = Environment.GetEnvironmentVariable("CHROMIUM_PATH") ?? "/usr/bin/chromium";
    }
}

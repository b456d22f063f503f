/*
 * Feeds split and merge inputs that do not load and checks the integer codes and the output still
 * written; the last test calls the reader's pattern search directly on a MemoryStream. BadPdf
 * writes a small file with a PDF header and end marker but no document between them.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace PdfVision.Tests
{
    // Split and merge. The patterns with which the reader reads a PDF are hidden and come
    // back empty, so no input loads; the tests check the return codes written for that.
    public class SplitMergeTests
    {
        static string Folder()
        {
            return Directory.CreateTempSubdirectory().FullName;
        }

        static string BadPdf(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "%PDF-1.4\nnot a document that loads\n%%EOF\n");
            return path;
        }

        [Fact]
        public void SplitReturnsOneForAnInputThatDoesNotLoadAndTwoForAFolderThatCannotBeMade()
        {
            string folder = Folder();
            string input = BadPdf(folder, "in.pdf");
            SautinSoft.PdfVision.PdfVision vision = new SautinSoft.PdfVision.PdfVision();

            // The output folder exists afterwards, so it is created before the input fails to load
            // with code 1.
            Assert.Equal(1, vision.SplitPdf(input, Path.Combine(folder, "pages")));
            Assert.True(Directory.Exists(Path.Combine(folder, "pages")));
            // A folder path under a file cannot be created, which gives code 2.
            Assert.Equal(2, vision.SplitPdf(input, Path.Combine(input, "pages")));
        }

        [Fact]
        public void MergeSkipsInputsThatDoNotLoadAndStillWritesTheOutput()
        {
            string folder = Folder();
            string output = Path.Combine(folder, "out.pdf");
            SautinSoft.PdfVision.PdfVision vision = new SautinSoft.PdfVision.PdfVision();

            int result = vision.MergePdf(new[] { BadPdf(folder, "a.pdf"), Path.Combine(folder, "missing.pdf") }, output);

            // Code 4 comes back when inputs are skipped, and the output still holds an empty page
            // tree with /Count 0.
            Assert.Equal(4, result);
            string text = File.ReadAllText(output, Encoding.Latin1);
            Assert.StartsWith("%PDF-1.4", text);
            Assert.Contains("/Count 0", text);
            // An output whose parent folders do not exist gives code 2.
            Assert.Equal(2, vision.MergePdf(new[] { output }, Path.Combine(folder, "no", "such", "out.pdf")));
        }

        [Fact]
        public void ByteAndFileArrayMergesSkipWhatDoesNotLoad()
        {
            string folder = Folder();
            SautinSoft.PdfVision.PdfVision vision = new SautinSoft.PdfVision.PdfVision();

            byte[] fromBytes = vision.MergePdf(new List<byte[]> { Encoding.Latin1.GetBytes("garbage") });
            byte[] fromFiles = vision.MergePdf(new[] { BadPdf(folder, "a.pdf") });

            Assert.Contains("/Count 0", Encoding.Latin1.GetString(fromBytes));
            Assert.Contains("/Count 0", Encoding.Latin1.GetString(fromFiles));
        }

        [Fact]
        public void MergeClosesTheOutputFile()
        {
            string folder = Folder();
            string output = Path.Combine(folder, "out.pdf");

            new SautinSoft.PdfVision.PdfVision().MergePdf(new[] { BadPdf(folder, "a.pdf") }, output);

            // FileShare.None succeeds only if no other handle to the file is open, so this fails
            // if merge left its output open.
            using (FileStream reopened = new FileStream(output, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.True(reopened.Length > 0);
            }
        }

        /// <summary>
        /// In xaab the partial match starting at 1 breaks on the second a, yet the match starting
        /// at that a must still be found at 2; xaaab checks the same with a longer pattern.
        /// </summary>
        [Theory]
        [InlineData("xaab", "ab", 2)]
        [InlineData("xaaab", "aab", 2)]
        [InlineData("stream", "xref", -1)]
        public void ThePatternSearchFindsAMatchThatStartsInsideABrokenOne(string text, string pattern, long position)
        {
            MemoryStream input = new MemoryStream(Encoding.Latin1.GetBytes(text));

            Assert.Equal(position, PdfPageReader.FindPatternInStream(input, pattern));
            // After a match the stream sits at the match start; with no match the result is -1 and
            // the stream is back at 0.
            Assert.Equal(position == -1 ? 0 : position, input.Position);
        }
    }
}

/*
 * Checks PageSetup, PageMargins and LengthUnitConverter in memory, with no converter run. Paper
 * sizes are compared in points derived from millimetres at 72 / 25.4 per millimetre, margins are
 * checked for clamping and rotated presets, and the two Scale properties are checked at and past
 * their limits.
 */
using System;
using SautinSoft.PdfVision;
using Xunit;

namespace PdfVision.Tests
{
    // Page setup, margins, units and the range rules of the two Scale options.
    public class PageSetupTests
    {
        [Fact]
        public void ClearFormattingGivesA3LandscapeWithFiveMillimetreMargins()
        {
            PageSetup setup = new PageSetup();
            setup.Orientation = Orientation.Portrait;
            setup.PaperType = PaperType.Letter;
            setup.PageMargins.Left = 1;

            // ClearFormatting overrides the portrait Letter and the left margin set above.
            setup.ClearFormatting();

            Assert.Equal(Orientation.Landscape, setup.Orientation);
            Assert.Equal(PaperType.A3, setup.PaperType);
            // 420 x 297 mm gives about 1190.55 x 841.89 points, and the 5 mm margin is about 14.17
            // points.
            Assert.Equal(420 / 25.4 * 72, setup.PageWidth, 6);
            Assert.Equal(297 / 25.4 * 72, setup.PageHeight, 6);
            Assert.Equal(5 / 25.4 * 72, setup.PageMargins.Left, 6);
            Assert.Equal(5 / 25.4 * 72, setup.PageMargins.Bottom, 6);
        }

        /// <summary>
        /// A4 and Legal come from millimetres, Letter from exact points; Legal's 216 x 356 mm is
        /// about 612.28 x 1009.13 points.
        /// </summary>
        [Theory]
        [InlineData(PaperType.A4, 210 / 25.4 * 72, 297 / 25.4 * 72)]
        [InlineData(PaperType.Letter, 612.0, 792.0)]
        [InlineData(PaperType.Legal, 216 / 25.4 * 72, 356 / 25.4 * 72)]
        public void PaperTypeSetsItsSizeInPointsAndIsReadBack(PaperType paper, double width, double height)
        {
            PageSetup setup = new PageSetup();
            setup.Orientation = Orientation.Portrait;
            setup.PaperType = paper;

            Assert.Equal(width, setup.PageWidth, 6);
            Assert.Equal(height, setup.PageHeight, 6);
            Assert.Equal(paper, setup.PaperType);
        }

        [Fact]
        public void OrientationSwapsTheSidesAndThePaperIsStillRecognised()
        {
            PageSetup setup = new PageSetup();
            setup.Orientation = Orientation.Portrait;
            setup.PaperType = PaperType.A4;

            // Setting Landscape twice must swap the sides only once, leaving about 841.89 by
            // 595.28, and the swapped size must still read back as A4.
            setup.Orientation = Orientation.Landscape;
            setup.Orientation = Orientation.Landscape;

            Assert.Equal(297 / 25.4 * 72, setup.PageWidth, 6);
            Assert.Equal(210 / 25.4 * 72, setup.PageHeight, 6);
            Assert.Equal(PaperType.A4, setup.PaperType);
        }

        [Fact]
        public void PaperTypeMatchesWithinThreePointsAndIsAutoOtherwise()
        {
            PageSetup setup = new PageSetup();
            setup.Orientation = Orientation.Portrait;
            // 614.5 and 790 differ from Letter's 612 and 792 by 2.5 and 2, inside three points, so
            // Letter is still reported.
            setup.PageWidth = 614.5;
            setup.PageHeight = 790;
            Assert.Equal(PaperType.Letter, setup.PaperType);

            // A width of 100 matches no paper, so the type falls back to Auto.
            setup.PageWidth = 100;
            Assert.Equal(PaperType.Auto, setup.PaperType);
        }

        [Fact]
        public void MarginsClampNegativesAndRejectNull()
        {
            PageSetup setup = new PageSetup();
            // A negative margin becomes zero instead of throwing, while replacing the whole
            // margins object with null throws.
            setup.PageMargins.Top = -4;

            Assert.Equal(0, setup.PageMargins.Top);
            Assert.Throws<ArgumentNullException>(() => setup.PageMargins = null);
        }

        [Fact]
        public void MarginPresetsTurnAQuarterForLandscape()
        {
            // Landscape turns the A4 preset a quarter: portrait bottom becomes left, left becomes
            // top, top becomes right and right becomes bottom.
            PageMargins portrait = PageMargins.GetPresetForOrientation(PaperType.A4, Orientation.Portrait);
            PageMargins landscape = PageMargins.GetPresetForOrientation(PaperType.A4, Orientation.Landscape);

            Assert.Equal(56.7, portrait.Top, 6);
            Assert.Equal(42.5, portrait.Right, 6);
            Assert.Equal(56.7, portrait.Bottom, 6);
            Assert.Equal(85.05, portrait.Left, 6);
            Assert.Equal(portrait.Bottom, landscape.Left);
            Assert.Equal(portrait.Left, landscape.Top);
            Assert.Equal(portrait.Top, landscape.Right);
            Assert.Equal(portrait.Right, landscape.Bottom);
            // The landscape header distance is 36 points, half an inch.
            Assert.Equal(36, landscape.GetHeaderDistance(), 6);
            // A3 has no preset, so null comes back instead of a default.
            Assert.Null(PageMargins.GetPresetForOrientation(PaperType.A3, Orientation.Portrait));
        }

        /// <summary>
        /// Each row is one inch, 72 points, in its unit, such as 96 pixels, 914400 EMU or 1440
        /// twips, checked in both directions to six places.
        /// </summary>
        [Theory]
        [InlineData(LengthUnit.Point, 72.0, 72.0)]
        [InlineData(LengthUnit.Inch, 1.0, 72.0)]
        [InlineData(LengthUnit.Centimeter, 2.54, 72.0)]
        [InlineData(LengthUnit.Millimeter, 25.4, 72.0)]
        [InlineData(LengthUnit.Pica, 6.0, 72.0)]
        [InlineData(LengthUnit.Pixel, 96.0, 72.0)]
        [InlineData(LengthUnit.Emu, 914400.0, 72.0)]
        [InlineData(LengthUnit.Twip, 1440.0, 72.0)]
        public void EachUnitConvertsToPointsAndBack(LengthUnit unit, double value, double points)
        {
            Assert.Equal(points, LengthUnitConverter.ToPoint(value, unit), 6);
            Assert.Equal(value, LengthUnitConverter.Convert(points, LengthUnit.Point, unit), 6);
        }

        [Fact]
        public void TwipsAreRoundedHalfAwayFromZero()
        {
            // A point is 20 twips: 10.3 gives 206, 0.125 gives 2.5 and rounds to 3, -2.5 rounds to
            // -3, and twip to twip still rounds 1.04 to 1.
            Assert.Equal(206, LengthUnitConverter.Convert(10.3, LengthUnit.Point, LengthUnit.Twip));
            Assert.Equal(3, LengthUnitConverter.Convert(0.125, LengthUnit.Point, LengthUnit.Twip));
            Assert.Equal(-3, LengthUnitConverter.Convert(-0.125, LengthUnit.Point, LengthUnit.Twip));
            Assert.Equal(1, LengthUnitConverter.Convert(1.04, LengthUnit.Twip, LengthUnit.Twip));
        }

        [Fact]
        public void HtmlScaleAcceptsTenthToTwoAndKeepsTheOldValueOtherwise()
        {
            HtmlToPdfOptions options = new HtmlToPdfOptions();
            Assert.Equal(1.0m, options.Scale);

            // Both ends, 0.1 and 2.0, are accepted; 2.01 and 0.09 throw and leave the last good
            // value, 2.0, in place.
            options.Scale = 0.1m;
            options.Scale = 2.0m;
            Assert.Throws<ArgumentOutOfRangeException>(() => options.Scale = 2.01m);
            Assert.Throws<ArgumentOutOfRangeException>(() => options.Scale = 0.09m);

            Assert.Equal(2.0m, options.Scale);
        }

        /// <summary>
        /// Values above 10000 clamp to 10000, zero and negatives become 1, and 0.5 is kept, so the
        /// floor of 1 is not applied to every value under 1.
        /// </summary>
        [Theory]
        [InlineData(0.5, 0.5)]
        [InlineData(10000.5, 10000.5)]
        [InlineData(20000, 10000)]
        [InlineData(0, 1)]
        [InlineData(-3, 1)]
        public void ImageScaleIsClamped(double value, double expected)
        {
            ImageToPdfOptions options = new ImageToPdfOptions();
            options.Scale = (decimal)value;

            Assert.Equal((decimal)expected, options.Scale);
        }
    }
}

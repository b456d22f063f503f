using System;
using System.Collections;
using System.IO;

internal sealed class CompressionDriver
{
    private const int MaxDimension = 65500;

    private EncoderContext context;

    private bool running;

    private int headerState;

    private bool pendingOutput;

    private bool endOfInput;

    /**
* Constructor
* <p>
* @param b  EncoderContext
*/
    public CompressionDriver(EncoderContext b)
    {
        context = b;
        // 1 means parameters are not yet initialized. 2 means they were initialized but the scan
        // list was empty. 0 means the header is done. Reset returns it to 1.
        headerState = 1;
    }
    /**
    * @return ReadResult
    */
    public ReadResult GetNext()
    {
        // While running, reads go to context.Coefficients. DecodeNext serves only the span from
        // construction or Reset up to Start.
        if (running)
        {
            return context.Coefficients.ConsumeData();
        }
        return DecodeNext();
    }

    public void Reset()
    {
        running = false;
        pendingOutput = false;
        endOfInput = false;
        headerState = 1;
        context.ErrorHandler.Reset();
        context.Markers.Reset();
        context.CoefficientBits = null;
    }

    public void Start()
    {
        ComputeGeometry();
        ResolveTemplates();
        context.Progress.StartPass();
        context.Coefficients.StartInputPass();
        // Set last, so GetNext switches to context.Coefficients only after geometry, templates and
        // both setup calls have run.
        running = true;
    }

    public void Stop()
    {
        // The callback runs before running is cleared. A null OnComplete throws
        // NullReferenceException here.
        context.Progress.OnComplete.Invoke();
        running = false;
    }

    public bool HasPendingOutput()
    {
        return pendingOutput;
    }

    public bool IsEndOfInput()
    {
        return endOfInput;
    }

    public void ChooseScale()
    {
        // Picks the smallest factor f from 1 to 15 with ScaleNumerator * BlockSize <=
        // ScaleDenominator * f, or 16 if none fits. Example: ScaleNumerator 3, BlockSize 8 and
        // ScaleDenominator 5 give 24 <= 5f, so f = 5.
        int factor = 16;
        for (int f = 1; f < 16; f++)
        {
            if (context.ScaleNumerator * context.BlockSize <= context.ScaleDenominator * f)
            {
                factor = f;
                break;
            }
        }

        // The long casts keep ImageWidth * factor from overflowing int before the division.
        context.OutputWidth = (int)MathHelper.DivRoundUp(context.ImageWidth * (long)factor, (long)context.BlockSize);
        context.OutputHeight = (int)MathHelper.DivRoundUp(context.ImageHeight * (long)factor, (long)context.BlockSize);
        context.MinHorizontalBlockSize = factor;
        context.MinVerticalBlockSize = factor;

        for (int i = 0; i < context.ComponentCount; i++)
        {
            Tile tile = context.GetTiles()[i];
            tile.HorizontalBlockSize = context.MinHorizontalBlockSize;
            tile.VerticalBlockSize = context.MinVerticalBlockSize;
        }
    }

    private ReadResult DecodeNext()
    {
        if (endOfInput)
        {
            return ReadResult.Stop;
        }

        ReadResult sta;
        while (true)
        {
            sta = context.Markers.ReadMarkers();
            switch (sta)
            {
                case ReadResult.Stop:
                    // Once set, every later call returns Stop without reading. A Stop inside the
                    // header reports TooManyEndMarkers when SawFrameHeader() holds; after the
                    // header, OutputScanNumber is clamped to InputScanNumber.
                    endOfInput = true;
                    if (headerState != 0)
                    {
                        if (context.Markers.SawFrameHeader())
                        {
                            context.ReportError(ErrorCode.TooManyEndMarkers);
                        }
                    }
                    else if (context.OutputScanNumber > context.InputScanNumber)
                    {
                        context.OutputScanNumber = context.InputScanNumber;
                    }
                    return sta;

                case ReadResult.NewLength:
                    if (headerState != 0)
                    {
                        // InitializeParameters runs only on the first NewLength. With
                        // ScanComponentCount == 0 the loop reads on in state 2 without running it
                        // again; otherwise the header ends and the caller sees NewLength.
                        if (headerState == 1)
                        {
                            InitializeParameters();
                        }
                        if (context.ScanComponentCount == 0)
                        {
                            headerState = 2;
                            continue;
                        }
                        headerState = 0;
                        return sta;
                    }

                    if (!pendingOutput)
                    {
                        context.ReportError(ErrorCode.MissingNewLength);
                    }

                    if (context.ScanComponentCount != 0)
                    {
                        context.InputController.Start();
                        return sta;
                    }
                    // break leaves only the switch, so a NewLength with ScanComponentCount == 0
                    // after the header is skipped and reading continues.
                    break;

                default:
                    return sta;
            }
        }
    }

    void InitializeParameters()
    {
        if (context.ImageHeight > MaxDimension || context.ImageWidth > MaxDimension)
        {
            context.ReportError(ErrorCode.ImageTooLarge, MaxDimension);
        }

        if (context.DataPrecision < 8 || context.DataPrecision > 12)
        {
            context.ReportError(ErrorCode.InvalidSampleBits, context.DataPrecision);
        }

        if (context.ComponentCount > 10)
        {
            context.ReportError(ErrorCode.ValueOutOfRange, context.ComponentCount, 10);
        }
        context.MaxHorizontalFactor = 1;
        context.MaxVerticalFactor = 1;

        for (int j = 0; j < context.ComponentCount; j++)
        {
            if (context.GetTiles()[j].GetHorizontalFactor() <= 0 || context.GetTiles()[j].GetHorizontalFactor() > 4 ||
                context.GetTiles()[j].GetVerticalFactor() <= 0 || context.GetTiles()[j].GetVerticalFactor() > 4)
            {
                context.ReportError(ErrorCode.InvalidResolution);
            }

            context.MaxHorizontalFactor = Math.Max(context.MaxHorizontalFactor, context.GetTiles()[j].GetHorizontalFactor());
            context.MaxVerticalFactor = Math.Max(context.MaxVerticalFactor, context.GetTiles()[j].GetVerticalFactor());
        }

        // Either condition forces BlockSize to 8 whatever SpectralEnd holds, the same setting as
        // SpectralEnd = 63.
        if (context.IsBaseline || (context.IsProgressive && context.ScanComponentCount != 0))
        {
            context.BlockSize = 8;
            context.NaturalOrder = MathHelper.Order8;
            context.SpectralLimit = 63;
        }
        else
        {
            // Only SpectralEnd = n*n - 1 for n = 1..16 is accepted, and BlockSize becomes n. For
            // example, 15 gives 4 and 255 gives 16. From 63 upward SpectralLimit is capped at 63
            // and NaturalOrder stays MathHelper.Order8. Any other value reports InvalidOrder.
            switch (context.SpectralEnd)
            {
                case 0:
                    context.BlockSize = 1;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = context.SpectralEnd;
                    break;
                case 3:
                    context.BlockSize = 2;
                    context.NaturalOrder = MathHelper.Order2;
                    context.SpectralLimit = context.SpectralEnd;
                    break;
                case 8:
                    context.BlockSize = 3;
                    context.NaturalOrder = MathHelper.Order3;
                    context.SpectralLimit = context.SpectralEnd;
                    break;
                case 15:
                    context.BlockSize = 4;
                    context.NaturalOrder = MathHelper.Order4;
                    context.SpectralLimit = context.SpectralEnd;
                    break;
                case 24:
                    context.BlockSize = 5;
                    context.NaturalOrder = MathHelper.Order5;
                    context.SpectralLimit = context.SpectralEnd;
                    break;
                case 35:
                    context.BlockSize = 6;
                    context.NaturalOrder = MathHelper.Order6;
                    context.SpectralLimit = context.SpectralEnd;
                    break;
                case 48:
                    context.BlockSize = 7;
                    context.NaturalOrder = MathHelper.Order7;
                    context.SpectralLimit = context.SpectralEnd;
                    break;
                case 63:
                    context.BlockSize = 8;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 80:
                    context.BlockSize = 9;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 99:
                    context.BlockSize = 10;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 120:
                    context.BlockSize = 11;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 143:
                    context.BlockSize = 12;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 168:
                    context.BlockSize = 13;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 195:
                    context.BlockSize = 14;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 224:
                    context.BlockSize = 15;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                case 255:
                    context.BlockSize = 16;
                    context.NaturalOrder = MathHelper.Order8;
                    context.SpectralLimit = 63;
                    break;
                default:
                    context.ReportError(ErrorCode.InvalidOrder, context.SpectralStart, context.SpectralEnd, context.ApproxHigh, context.ApproxLow);

                    break;
            }

        }

        context.MinHorizontalBlockSize = context.BlockSize;
        context.MinVerticalBlockSize = context.BlockSize;

        for (int i = 0; i < context.ComponentCount; i++)
        {
            Tile tile = context.GetTiles()[i];
            tile.HorizontalBlockSize = context.BlockSize;
            tile.VerticalBlockSize = context.BlockSize;
            // These products are formed in int before the cast. While the checks above hold,
            // ImageWidth and ImageHeight are at most 65500 and the factors at most 4, so the
            // products stay below 262001.
            tile.SetWidthInBlocks((int)MathHelper.DivRoundUp((long)(context.ImageWidth * tile.GetHorizontalFactor()),
              (long)(context.MaxHorizontalFactor * context.BlockSize)));
            tile.HeightInBlocks = (int)MathHelper.DivRoundUp((long)(context.ImageHeight * tile.GetVerticalFactor()),
              (long)(context.MaxVerticalFactor * context.BlockSize));
            tile.DownsampledWidth = (int)MathHelper.DivRoundUp((long)(context.ImageWidth * tile.GetHorizontalFactor()),
              (long)context.MaxHorizontalFactor);
            tile.DownsampledHeight = (int)MathHelper.DivRoundUp((long)(context.ImageHeight * tile.GetVerticalFactor()),
              (long)context.MaxVerticalFactor);
            tile.IsNeeded = true;
            tile.QuantTable = null;

        }

        context.TotalMcuRows = (int)MathHelper.DivRoundUp((long)context.ImageHeight, (long)(context.MaxVerticalFactor * context.BlockSize));

        // context.InputController gets pendingOutput when this scan covers fewer tiles than
        // ComponentCount, or when IsProgressive is set.
        if (context.ScanComponentCount < context.ComponentCount || context.IsProgressive)
        {
            context.InputController.pendingOutput = true;
        }
        else
        {
            context.InputController.pendingOutput = false;
        }

    }

    void ResolveTemplates()
    {

        for (int i = 0; i < context.ScanComponentCount; i++)
        {

            Tile tile = context.GetTiles()[context.ScanComponents[i]];

            // A tile that already holds a table keeps it. InitializeParameters sets QuantTable to
            // null, so templates are resolved again after each new parameter set.
            if (tile.QuantTable == null)
            {
                int plane = tile.GetQuantTableIndex();
                if (plane < 0 || plane >= 4 || context.QuantTables[plane] == null)
                {
                    context.ReportError(ErrorCode.MissingTemplate, plane);
                }

                CodeTable templ = new CodeTable();
                // BlockCopy counts bytes, so Length * 2 assumes two-byte elements in Values. The
                // tile gets a new CodeTable, so writes to its Values do not reach
                // QuantTables[plane].
                Buffer.BlockCopy(context.QuantTables[plane].Values, 0, templ.Values, 0, templ.Values.Length * 2);    //array copy
                templ.SetFlag(context.QuantTables[plane].GetFlag());
                tile.QuantTable = templ;

                context.GetTiles()[context.ScanComponents[i]] = tile;
            }
        }
    }

    void ComputeGeometry()
    {
        if (context.ScanComponentCount == 1)
        {
            Tile tile = context.GetTiles()[context.ScanComponents[0]];
            context.McusPerRow = tile.GetWidthInBlocks();
            context.McuRowsInScan = tile.HeightInBlocks;
            tile.McuWidth = 1;
            tile.McuHeight = 1;
            tile.McuBlocks = 1;
            tile.McuSampleWidth = tile.HorizontalBlockSize;
            tile.LastColumnWidth = 1;
            // The remainder is kept in 1..GetVerticalFactor, so an exact multiple gives
            // GetVerticalFactor rather than 0. Example: HeightInBlocks 10 with GetVerticalFactor 2
            // gives 2, and HeightInBlocks 7 gives 1.
            int mod = tile.HeightInBlocks % tile.GetVerticalFactor();
            if (mod == 0)
            {
                mod = tile.GetVerticalFactor();
            }

            tile.LastRowHeight = mod;
            context.GetTiles()[context.ScanComponents[0]] = tile;
            context.BlocksInMcu = 1;
            context.McuMembership[0] = 0;
        }
        else
        {

            // Reached only when ScanComponentCount is not 1, so 0 is reported here as well as
            // counts above 4.
            if (context.ScanComponentCount <= 0 || context.ScanComponentCount > 4)
            {
                context.ReportError(ErrorCode.ValueOutOfRange, context.ScanComponentCount, 4);
            }

            context.McusPerRow = (int)MathHelper.DivRoundUp((long)context.ImageWidth, (long)(context.MaxHorizontalFactor * context.BlockSize));
            context.McuRowsInScan = (int)MathHelper.DivRoundUp((long)context.ImageHeight, (long)(context.MaxVerticalFactor * context.BlockSize));

            context.BlocksInMcu = 0;

            for (int i = 0; i < context.ScanComponentCount; i++)
            {

                Tile tile = context.GetTiles()[context.ScanComponents[i]];
                tile.McuWidth = tile.GetHorizontalFactor();
                tile.McuHeight = tile.GetVerticalFactor();
                tile.McuBlocks = tile.McuWidth * tile.McuHeight;
                tile.McuSampleWidth = tile.McuWidth * tile.HorizontalBlockSize;
                // Same rule as for LastRowHeight: with McuWidth 2, a width in blocks of 8 gives 2 and 9
                // gives 1.
                int mod = tile.GetWidthInBlocks() % tile.McuWidth;
                if (mod == 0)
                    mod = tile.McuWidth;

                tile.LastColumnWidth = mod;

                mod = tile.HeightInBlocks % tile.McuHeight;
                if (mod == 0)
                    mod = tile.McuHeight;
                tile.LastRowHeight = mod;
                int more = tile.McuBlocks;
                // McuMembership holds at most 10 entries, and each scanned tile takes McuWidth *
                // McuHeight of them. Example: factors 2x2, 1x1 and 1x1 use 4 + 1 + 1 = 6.
                if (context.BlocksInMcu + more > 10)
                {
                    context.ReportError(ErrorCode.TooManyStripes);
                }
                context.GetTiles()[context.ScanComponents[i]] = tile;
                while (more-- > 0)
                {
                    // McuMembership stores the position i in the scan list, not the tile index
                    // taken from ScanComponents.
                    context.McuMembership[context.BlocksInMcu++] = i;
                }

            }

        }
    }

}

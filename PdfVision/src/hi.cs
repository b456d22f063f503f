using System;
using System.Collections;
using System.IO;

internal sealed class LayoutState
{

    // member fields
    public ArrayList Points;
    public ArrayList Strokes;
    public ArrayList Labels;
    public ArrayList Patches;
    public ArrayList Lines;
    public ArrayList Markers;
    public ArrayList Arrows;
    public ArrayList Ticks;
    public ArrayList Glyphs;
    public ArrayList Borders;
    public ArrayList Weights;
    public ArrayList Ropes;
    public ArrayList Traces;
    public ArrayList Nodes;
    public ArrayList Spans;

    public int Mode, Phase, Revision;
    public float Rate;
    public float Scale, OffsetX, OffsetY;
    public int Cursor;
    public int Anchor;
    public float Spacing, Tilt;
    public bool Visible, Editable, Locked, Selected;
    public bool Paused, Closed;
    public int Target, Capacity, Layer;
    public float Angle, Padding;
    public TextBuilder Owner;
    public int Index;
    public float Width, Height;
    public int Focus;

    /// <summary>
    /// Every list starts empty and non-null, which CopyFrom relies on when it calls Clear. Spacing
    /// is not set here and keeps its default of 0.
    /// </summary>
    public LayoutState()
    {
        Points = new ArrayList();
        Strokes = new ArrayList();
        Labels = new ArrayList();
        Patches = new ArrayList();
        Lines = new ArrayList();
        Markers = new ArrayList();
        Arrows = new ArrayList();
        Ticks = new ArrayList();
        Glyphs = new ArrayList();
        Borders = new ArrayList();
        Weights = new ArrayList();
        Ropes = new ArrayList();
        Traces = new ArrayList();
        Nodes = new ArrayList();
        Spans = new ArrayList();

        Cursor = 0;
        Scale = 1.0f;
        OffsetX = 0.0f;
        OffsetY = 0.0f;
        Anchor = 0;
        Mode = 0;
        Phase = 0;
        Tilt = 0.0f;
        Visible = true;
        Editable = true;
        Locked = true;
        Selected = false;
        Layer = 1;
        Angle = 0.0f;
        Capacity = 2;
        Width = 0.0f;
        Height = 0.0f;
        Focus = -1;
        Padding = 0.0f;
        Revision = 0;
        Rate = 0.0f;
        Paused = false;
        Closed = false;
        Target = -1;
        Index = 0;
    }
    // copy function
    //防止两对象操作的是同一个对象
    public void CopyFrom(LayoutState n)
    {
        // n must be a different instance: copying from itself clears each list before reading it,
        // leaving them empty. Every element is rebuilt, so later edits to one state's items do not
        // reach the other. Each item must have the list's expected type, or the cast throws
        // InvalidCastException.
        Points.Clear();
        for (int i = 0; i < n.Points.Count; i++)
            Points.Add(new Measure(((Measure)(n.Points[i])).Scale, ((Measure)(n.Points[i])).Width, ((Measure)(n.Points[i])).Height));
        Strokes.Clear();
        for (int i = 0; i < n.Strokes.Count; i++)
            Strokes.Add(new Segment(((Segment)(n.Strokes[i])).bse, ((Segment)(n.Strokes[i])).bsk, ((Segment)(n.Strokes[i])).bsf, ((Segment)(n.Strokes[i])).bsg, ((Segment)(n.Strokes[i])).bsh, ((Segment)(n.Strokes[i])).bsi, ((Segment)(n.Strokes[i])).bsj));
        Labels.Clear();
        for (int i = 0; i < n.Labels.Count; i++)
            Labels.Add(new Segment(((Segment)(n.Labels[i])).bse, ((Segment)(n.Labels[i])).bsk, ((Segment)(n.Labels[i])).bsf, ((Segment)(n.Labels[i])).bsg, ((Segment)(n.Labels[i])).bsh, ((Segment)(n.Labels[i])).bsi, ((Segment)(n.Labels[i])).bsj));
        Patches.Clear();
        for (int i = 0; i < n.Patches.Count; i++)
            Patches.Add(new Segment(((Segment)(n.Patches[i])).bse, ((Segment)(n.Patches[i])).bsk, ((Segment)(n.Patches[i])).bsf, ((Segment)(n.Patches[i])).bsg, ((Segment)(n.Patches[i])).bsh, ((Segment)(n.Patches[i])).bsi, ((Segment)(n.Patches[i])).bsj));
        Lines.Clear();
        for (int i = 0; i < n.Lines.Count; i++)
            Lines.Add(new Measure(((Measure)(n.Lines[i])).Scale, ((Measure)(n.Lines[i])).Width, ((Measure)(n.Lines[i])).Height));
        Markers.Clear();
        for (int i = 0; i < n.Markers.Count; i++)
            Markers.Add(new Measure(((Measure)(n.Markers[i])).Scale, ((Measure)(n.Markers[i])).Width, ((Measure)(n.Markers[i])).Height));
        Arrows.Clear();
        for (int i = 0; i < n.Arrows.Count; i++)
            Arrows.Add(new Measure(((Measure)(n.Arrows[i])).Scale, ((Measure)(n.Arrows[i])).Width, ((Measure)(n.Arrows[i])).Height));
        Ticks.Clear();
        for (int i = 0; i < n.Ticks.Count; i++)
            Ticks.Add(new Measure(((Measure)(n.Ticks[i])).Scale, ((Measure)(n.Ticks[i])).Width, ((Measure)(n.Ticks[i])).Height));
        Glyphs.Clear();
        for (int i = 0; i < n.Glyphs.Count; i++)
            Glyphs.Add(new Measure(((Measure)(n.Glyphs[i])).Scale, ((Measure)(n.Glyphs[i])).Width, ((Measure)(n.Glyphs[i])).Height));
        Borders.Clear();
        for (int i = 0; i < n.Borders.Count; i++)
            Borders.Add(new Measure(((Measure)(n.Borders[i])).Scale, ((Measure)(n.Borders[i])).Width, ((Measure)(n.Borders[i])).Height));
        Ropes.Clear();
        for (int i = 0; i < n.Ropes.Count; i++)
            Ropes.Add(new Measure(((Measure)(n.Ropes[i])).Scale, ((Measure)(n.Ropes[i])).Width, ((Measure)(n.Ropes[i])).Height));
        Traces.Clear();
        for (int i = 0; i < n.Traces.Count; i++)
            Traces.Add(new Measure(((Measure)(n.Traces[i])).Scale, ((Measure)(n.Traces[i])).Width, ((Measure)(n.Traces[i])).Height));
        Nodes.Clear();
        for (int i = 0; i < n.Nodes.Count; i++)
        {
            PageNumberEntry entry = new PageNumberEntry();
            TextBuilder text = new TextBuilder();
            entry.text.Clear();  //clear
            text.AppendBuffer(((PageNumberEntry)(n.Nodes[i])).text);  //addall
            entry.text.AppendBuffer(text);
            entry.scale = ((PageNumberEntry)(n.Nodes[i])).scale;
            entry.width = ((PageNumberEntry)(n.Nodes[i])).width;
            entry.height = ((PageNumberEntry)(n.Nodes[i])).height;
            entry.shift = ((PageNumberEntry)(n.Nodes[i])).shift;
            entry.index = ((PageNumberEntry)(n.Nodes[i])).index;
            Nodes.Add(entry);
        }
        Spans.Clear();
        for (int i = 0; i < n.Spans.Count; i++)
            Spans.Add(new SpanInfo(((SpanInfo)(n.Spans[i])).nk, ((SpanInfo)(n.Spans[i])).nl, ((SpanInfo)(n.Spans[i])).nm, ((SpanInfo)(n.Spans[i])).nn, ((SpanInfo)(n.Spans[i])).no, ((SpanInfo)(n.Spans[i])).np, ((SpanInfo)(n.Spans[i])).nq, ((SpanInfo)(n.Spans[i])).nr, ((SpanInfo)(n.Spans[i])).ns));
        Weights.Clear();
        for (int i = 0; i < n.Weights.Count; i++)
            Weights.Add(((float)n.Weights[i]));

        Scale = n.Scale;
        OffsetX = n.OffsetX;
        OffsetY = n.OffsetY;
        Cursor = n.Cursor;
        Anchor = n.Anchor;
        Mode = n.Mode;
        Phase = n.Phase;
        Spacing = n.Spacing;
        Tilt = n.Tilt;
        Visible = n.Visible;
        Editable = n.Editable;
        Locked = n.Locked;
        Selected = n.Selected;

        Layer = n.Layer;

        Angle = n.Angle;
        Padding = n.Padding;
        // Copied as a reference, so both states share one TextBuilder.
        Owner = n.Owner;
        Width = n.Width;
        Height = n.Height;
        Focus = n.Focus;
        Revision = n.Revision;
        Rate = n.Rate;
        Paused = n.Paused;
        Closed = n.Closed;
        Target = n.Target;
        Index = n.Index;
    }
}

internal class DeflateTables
{
    /// <summary>
    /// Each table has ten entries, indexed 0 to 9, and entry 0 is 0 in all of them.
    /// </summary>
    public static int[] ExtraBitCounts = new int[] { 0, 1, 1, 1, 1, 2, 2, 2, 2, 2 };
    public static int[] GoodMatchLengths = new int[] { 0, 4, 4, 4, 4, 8, 8, 8, 32, 32 };

    /// <summary>
    /// Evaluates to 65531, the smaller operand.
    /// </summary>
    public static int MaxStoredBlockSize = Math.Min(65535, 65531);
    public static int[] MaxLazyMatches = new int[] { 0, 4, 8, 32, 16, 32, 128, 256, 1024, 4096 };
    public static int[] NiceMatchLengths = new int[] { 0, 4, 5, 6, 4, 16, 16, 32, 128, 258 };
    public static int[] MaxChainLengths = new int[] { 0, 8, 16, 32, 16, 32, 128, 128, 258, 258 };
}

internal sealed class TextFlowItem : PdfPartBase
{
    /**
    * constructor
    * @param RenderContext context
    * @param int rowIndex
    * @param TextBuilder source
    * @param int kind
    * @param int variant
    */
    public TextFlowItem(RenderContext context, int rowIndex, TextBuilder source, int kind, int variant) : base(context)
    {
        State = RunState.Ready;
        Kind = kind;
        Variant = variant;
        RowIndex = rowIndex;
        Source = source;
        Buffer = new TextBuilder(200);
        Buffer.AppendBuffer(source);
        OutputLog.AppendString(StringTable.cgp(-485967192));
        OutputLog.AppendString(StringTable.cgp(-485967174));
    }
    /**
    * rebuild the label from the source text
    */
    public void BuildLabel()
    {
        Buffer.Clear();
        Buffer.AppendString(StringTable.cgp(-485967295));
        // Kind and Variant fold into one key, so only the pairs giving 0, 1, 10 or 11 add a
        // suffix; any other pair leaves just the prefix. Example: Kind 1 with Variant 1 gives 11.
        // Variant must stay below 10 or keys collide; for example, Kind 0 with Variant 10 also
        // gives 10.
        switch (Kind * 10 + Variant)
        {
            case 0:
                Buffer.AppendString(StringTable.cgp(-485967267));
                break;
            case 10:
                Buffer.AppendString(StringTable.cgp(-485967254));
                break;
            case 1:
                Buffer.AppendString(StringTable.cgp(-485967258));
                break;
            case 11:
                Buffer.AppendString(StringTable.cgp(-485967244));
                break;
            default:
                break;
        }
        // The branches are tried in order and the first match wins, replacing the text built
        // above. In the first two branches, key 0 adds nothing.
        if ((Source.IndexOfIgnoreCase(StringTable.cgp(-485967354)) >= 0 || Source.IndexOfIgnoreCase(StringTable.cgp(-485967338)) >= 0))
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.cgp(-485967354));
            switch (Kind * 10 + Variant)
            {
                case 10:
                    Buffer.AppendString(StringTable.cgp(-485967254));
                    break;
                case 1:
                    Buffer.AppendString(StringTable.cgp(-485967326));
                    break;
                case 11:
                    Buffer.AppendString(StringTable.cgp(-485967311));
                    break;
                default:
                    break;
            }
        }
        else if (Source.IndexOfIgnoreCase(StringTable.cgp(-485967420)) >= 0)
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.cgp(-485967420));
            switch (Kind * 10 + Variant)
            {
                case 10:
                    Buffer.AppendString(StringTable.cgp(-485967254));
                    break;
                case 1:
                    Buffer.AppendString(StringTable.cgp(-485967326));
                    break;
                case 11:
                    Buffer.AppendString(StringTable.cgp(-485967311));
                    break;
                default:
                    break;
            }
        }
        else if (Source.IndexOfIgnoreCase(StringTable.cgp(-485967406)) >= 0)
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.cgp(-485967406));
        }
        else if (Source.IndexOfIgnoreCase(StringTable.cgp(-485967377)) >= 0)
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.cgp(-485967361));
        }
        // Tested after the chain, so a match here overrides whatever any branch built.
        if (Source.IndexOfIgnoreCase(StringTable.cgp(-485967486)) >= 0)
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.cgp(-485967361));
        }
    }
    /**
    * @param int depth
    */
    public void SetDepth(int depth)
    {
        Depth = depth;
    }
    /**
    * append the depth
    */
    public void AppendDepth()
    {
        OutputLog.AppendString(StringTable.cgp(-485967471));
        OutputLog.AppendString(Depth.ToString());
        OutputLog.AppendString(StringTable.cgp(-485966875));
    }
    /**
    * append the label buffer
    */
    public void AppendBuffer()
    {
        OutputLog.AppendString(StringTable.cgp(-485967456));
        OutputLog.AppendBuffer(Buffer);
        OutputLog.AppendString(StringTable.cgp(-485966875));
    }
    /**
    * append the closing string
    */
    public void AppendEnd()
    {
        OutputLog.AppendString(StringTable.cgp(-485967438));
    }

    // member fields
    public int RowIndex;
    public int Depth;
    public TextBuilder Source;
    public TextBuilder Buffer;
    public int Kind;
    public int Variant;
}

internal sealed class PendingBlock
{
    private byte tag;
    private int offset;
    private byte[] payload;

    internal PendingBlock(byte tag, int offset,
      int length)
    {
        this.tag = tag;
        this.offset = offset;
        // A negative length makes new byte[] throw OverflowException. The payload starts
        // zero-filled.
        payload = new byte[length];
    }
    /**
    * @return byte
    */
    public byte GetTag()
    {
        return tag;
    }
    /**
    * @return int
    */
    public int GetOffset()
    {
        return offset;
    }
    /**
    * @return byte[]
    */
    public byte[] GetPayload()
    {
        // Returns the internal array itself, so writes through it change this block.
        return payload;
    }
}

internal abstract class ProgressHooks
{
    /// <summary>
    /// Both delegates are public fields and may be null; invoking a null one throws
    /// NullReferenceException.
    /// </summary>
    public ValidateCallback OnValidate;

    public CompleteCallback OnComplete;

    public abstract void SetEnabled(bool enabled);

    /// <summary>
    /// Starts the pass that OnComplete ends.
    /// </summary>
    public abstract void __naf9a5a1f848f110a464918f9();

    protected ProgressHooks()
    {
    }

    public delegate void CompleteCallback();

    public delegate bool ValidateCallback(Cell[][] cells);
}

internal sealed class FailureHandler : ErrorHandlerBase
{
    /**
       * constructor
       */
    public FailureHandler(Session session)
    {
        this.session = session;
    }
    public override void ThrowError()
    {
        string message = __n90ff1b2d37e487a25e89b71a();
        // The message reaches Input.axg before session.ayq.cxw() runs and before the throw.
        Input.axg(session.des(), session.des().avy, StringTable.cgp(-485957628), StringTable.cgp(-485960314), new object[] { message });

        session.ayq.cxw();

        throw new Exception(message);
    }
    public override void __n13f3641ddcde3cabe1fc87b2()
    {
        string message = __n90ff1b2d37e487a25e89b71a();
        Input.axh(session.des(), session.des().avy, StringTable.cgp(-485957628), StringTable.cgp(-485960314), new object[] { message });
    }
    Session session;
}

internal sealed class Adler32Checksum
{

    public Adler32Checksum()
    {
    }
    /**
* Calculate the Adler-32 checksum over the given bytes.
* <p>
* @param adler Current Adler-32 checksum
* @param buf   Bytes being added to the checksum
* @param index Start of the bytes in buf
* @param len   Number of bytes
* @return A new Adler-32 checksum
*/
    internal long Update(long adler, byte[] buf,
      int index, int len)
    {
        // A null buffer yields 1, the starting Adler-32 value, whatever adler was passed. A len of
        // 0 or less returns adler's two halves unchanged. index + len must not pass buf.Length, or
        // an IndexOutOfRangeException is thrown partway. Example: from 1, the single byte 0x61
        // gives s1 = 98 and s2 = 98, so the result is 98 << 16 | 98 = 6422626.
        if (buf == null)
        {
            return 1L;
        }

        // s1 comes from the low 16 bits and s2 from the high 16. The ulong cast makes the shift
        // zero-filling, and the mask drops anything above bit 31.
        long s1 = adler & 65535L;
        long s2 = (long)((ulong)adler >> 16) & 65535L;

        while (len > 0)
        {
            // 5552 is the largest block for which s2 stays below 2^32 before reduction. It also
            // caps how far the long sums grow between reductions.
            int k = len < 5552 ? len : 5552;
            len -= k;
            while (k >= 16)
            {
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                s1 += (buf[index++] & 255);
                s2 += s1;
                k -= 16;
            }
            // The loop above is unrolled by 16. This tail handles the 0 to 15 leftover bytes and
            // must be guarded, because the do-while tests only after consuming a byte.
            if (k != 0)
            {
                do
                {
                    s1 += (buf[index++] & 255);
                    s2 += s1;
                }
                while (--k != 0);
            }
            // 65521 is the largest prime below 65536. Reducing after every block means both sums
            // start the next block below it.
            s1 %= 65521L;
            s2 %= 65521L;
        }
        return s2 << 16 | s1;
    }
}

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
        // While running, reads go to context.aok. DecodeNext serves only the span from
        // construction or Reset up to Start.
        if (running)
        {
            return context.aok.cxr();
        }
        return DecodeNext();
    }

    public void Reset()
    {
        running = false;
        pendingOutput = false;
        endOfInput = false;
        headerState = 1;
        context.afd.__n71a0138d80d376f21f8e8fc0();
        context.aon.crx();
        context.amo = null;
    }

    public void Start()
    {
        ComputeGeometry();
        ResolveTemplates();
        context.aoo.__naf9a5a1f848f110a464918f9();
        context.aok.aez();
        // Set last, so GetNext switches to context.aok only after geometry, templates and both
        // setup calls have run.
        running = true;
    }

    public void Stop()
    {
        // The callback runs before running is cleared. A null OnComplete throws NullReferenceException
        // here.
        context.aoo.OnComplete.Invoke();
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
        // Picks the smallest factor f from 1 to 15 with alo * aoe <= alp * f, or 16 if none fits.
        // Example: alo 3, aoe 8 and alp 5 give 24 <= 5f, so f = 5.
        int factor = 16;
        for (int f = 1; f < 16; f++)
        {
            if (context.alo * context.aoe <= context.alp * f)
            {
                factor = f;
                break;
            }
        }

        // The long casts keep alj * factor from overflowing int before the division.
        context.amc = (int)MathHelper.bly(context.alj * (long)factor, (long)context.aoe);
        context.amd = (int)MathHelper.bly(context.alk * (long)factor, (long)context.aoe);
        context.anp = factor;
        context.anq = factor;

        for (int i = 0; i < context.all; i++)
        {
            Tile mx = context.czd()[i];
            mx.bsy = context.anp;
            mx.bsz = context.anq;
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
            sta = context.aon.dki();
            switch (sta)
            {
                case ReadResult.Stop:
                    // Once set, every later call returns Stop without reading. A Stop inside the
                    // header reports TooManyEndMarkers when csa() holds; after the header, amm is
                    // clamped to amk.
                    endOfInput = true;
                    if (headerState != 0)
                    {
                        if (context.aon.csa())
                        {
                            context.afg(ErrorCode.TooManyEndMarkers);
                        }
                    }
                    else if (context.amm > context.amk)
                    {
                        context.amm = context.amk;
                    }
                    return sta;

                case ReadResult.NewLength:
                    if (headerState != 0)
                    {
                        // InitializeParameters runs only on the first NewLength. With anu == 0 the
                        // loop reads on in state 2 without running it again; otherwise the header
                        // ends and the caller sees NewLength.
                        if (headerState == 1)
                        {
                            InitializeParameters();
                        }
                        if (context.anu == 0)
                        {
                            headerState = 2;
                            continue;
                        }
                        headerState = 0;
                        return sta;
                    }

                    if (!pendingOutput)
                    {
                        context.afg(ErrorCode.MissingNewLength);
                    }

                    if (context.anu != 0)
                    {
                        context.aom.Start();
                        return sta;
                    }
                    // break leaves only the switch, so a NewLength with anu == 0 after the header
                    // is skipped and reading continues.
                    break;

                default:
                    return sta;
            }
        }
    }

    void InitializeParameters()
    {
        if (context.alk > MaxDimension || context.alj > MaxDimension)
        {
            context.afg(ErrorCode.ImageTooLarge, MaxDimension);
        }

        if (context.ams < 8 || context.ams > 12)
        {
            context.afg(ErrorCode.InvalidSampleBits, context.ams);
        }

        if (context.all > 10)
        {
            context.afg(ErrorCode.ValueOutOfRange, context.all, 10);
        }
        context.ann = 1;
        context.ano = 1;

        for (int j = 0; j < context.all; j++)
        {
            if (context.czd()[j].btm() <= 0 || context.czd()[j].btm() > 4 ||
                context.czd()[j].btn() <= 0 || context.czd()[j].btn() > 4)
            {
                context.afg(ErrorCode.InvalidResolution);
            }

            context.ann = Math.Max(context.ann, context.czd()[j].btm());
            context.ano = Math.Max(context.ano, context.czd()[j].btn());
        }

        // Either condition forces aoe to 8 whatever aob holds, the same setting as aob = 63.
        if (context.amu || (context.amv && context.anu != 0))
        {
            context.aoe = 8;
            context.aof = MathHelper.blq;
            context.aog = 63;
        }
        else
        {
            // Only aob = n*n - 1 for n = 1..16 is accepted, and aoe becomes n. For example, 15
            // gives 4 and 255 gives 16. From 63 upward aog is capped at 63 and aof stays
            // MathHelper.blq. Any other value reports InvalidOrder.
            switch (context.aob)
            {
                case 0:
                    context.aoe = 1;
                    context.aof = MathHelper.blq;
                    context.aog = context.aob;
                    break;
                case 3:
                    context.aoe = 2;
                    context.aof = MathHelper.blw;
                    context.aog = context.aob;
                    break;
                case 8:
                    context.aoe = 3;
                    context.aof = MathHelper.blv;
                    context.aog = context.aob;
                    break;
                case 15:
                    context.aoe = 4;
                    context.aof = MathHelper.blu;
                    context.aog = context.aob;
                    break;
                case 24:
                    context.aoe = 5;
                    context.aof = MathHelper.blt;
                    context.aog = context.aob;
                    break;
                case 35:
                    context.aoe = 6;
                    context.aof = MathHelper.bls;
                    context.aog = context.aob;
                    break;
                case 48:
                    context.aoe = 7;
                    context.aof = MathHelper.blr;
                    context.aog = context.aob;
                    break;
                case 63:
                    context.aoe = 8;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 80:
                    context.aoe = 9;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 99:
                    context.aoe = 10;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 120:
                    context.aoe = 11;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 143:
                    context.aoe = 12;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 168:
                    context.aoe = 13;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 195:
                    context.aoe = 14;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 224:
                    context.aoe = 15;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                case 255:
                    context.aoe = 16;
                    context.aof = MathHelper.blq;
                    context.aog = 63;
                    break;
                default:
                    context.afg(ErrorCode.InvalidOrder, context.aoa, context.aob, context.aoc, context.aod);

                    break;
            }

        }

        context.anp = context.aoe;
        context.anq = context.aoe;

        for (int i = 0; i < context.all; i++)
        {
            Tile mx = context.czd()[i];
            mx.bsy = context.aoe;
            mx.bsz = context.aoe;
            // These products are formed in int before the cast. While the checks above hold, alj
            // and alk are at most 65500 and the factors at most 4, so the products stay below
            // 262001.
            mx.btr((int)MathHelper.bly((long)(context.alj * mx.btm()),
              (long)(context.ann * context.aoe)));
            mx.bsx = (int)MathHelper.bly((long)(context.alk * mx.btn()),
              (long)(context.ano * context.aoe));
            mx.bta = (int)MathHelper.bly((long)(context.alj * mx.btm()),
              (long)context.ann);
            mx.btb = (int)MathHelper.bly((long)(context.alk * mx.btn()),
              (long)context.ano);
            mx.btc = true;
            mx.btj = null;

        }

        context.anr = (int)MathHelper.bly((long)context.alk, (long)(context.ano * context.aoe));

        // context.aom gets pendingOutput when this scan covers fewer tiles than all, or when amv
        // is set.
        if (context.anu < context.all || context.amv)
        {
            context.aom.pendingOutput = true;
        }
        else
        {
            context.aom.pendingOutput = false;
        }

    }

    void ResolveTemplates()
    {

        for (int i = 0; i < context.anu; i++)
        {

            Tile mx = context.czd()[context.anv[i]];

            // A tile that already holds a table keeps it. InitializeParameters sets btj to null,
            // so templates are resolved again after each new parameter set.
            if (mx.btj == null)
            {
                int plane = mx.bto();
                if (plane < 0 || plane >= 4 || context.amp[plane] == null)
                {
                    context.afg(ErrorCode.MissingTemplate, plane);
                }

                CodeTable templ = new CodeTable();
                // BlockCopy counts bytes, so Length * 2 assumes two-byte elements in uk. The tile
                // gets a new CodeTable, so writes to its uk do not reach amp[plane].
                Buffer.BlockCopy(context.amp[plane].uk, 0, templ.uk, 0, templ.uk.Length * 2);    //array copy
                templ.ul(context.amp[plane].ul());
                mx.btj = templ;

                context.czd()[context.anv[i]] = mx;
            }
        }
    }

    void ComputeGeometry()
    {
        if (context.anu == 1)
        {
            Tile mx = context.czd()[context.anv[0]];
            context.anw = mx.btr();
            context.anx = mx.bsx;
            mx.btd = 1;
            mx.bte = 1;
            mx.btf = 1;
            mx.btg = mx.bsy;
            mx.bth = 1;
            // The remainder is kept in 1..btn, so an exact multiple gives btn rather than 0.
            // Example: bsx 10 with btn 2 gives 2, and bsx 7 gives 1.
            int mod = mx.bsx % mx.btn();
            if (mod == 0)
            {
                mod = mx.btn();
            }

            mx.bti = mod;
            context.czd()[context.anv[0]] = mx;
            context.any = 1;
            context.anz[0] = 0;
        }
        else
        {

            // Reached only when anu is not 1, so 0 is reported here as well as counts above 4.
            if (context.anu <= 0 || context.anu > 4)
            {
                context.afg(ErrorCode.ValueOutOfRange, context.anu, 4);
            }

            context.anw = (int)MathHelper.bly((long)context.alj, (long)(context.ann * context.aoe));
            context.anx = (int)MathHelper.bly((long)context.alk, (long)(context.ano * context.aoe));

            context.any = 0;

            for (int i = 0; i < context.anu; i++)
            {

                Tile mx = context.czd()[context.anv[i]];
                mx.btd = mx.btm();
                mx.bte = mx.btn();
                mx.btf = mx.btd * mx.bte;
                mx.btg = mx.btd * mx.bsy;
                // Same rule as for bti: with btd 2, btr 8 gives 2 and btr 9 gives 1.
                int mod = mx.btr() % mx.btd;
                if (mod == 0)
                    mod = mx.btd;

                mx.bth = mod;

                mod = mx.bsx % mx.bte;
                if (mod == 0)
                    mod = mx.bte;
                mx.bti = mod;
                int more = mx.btf;
                // anz holds at most 10 entries, and each scanned tile takes btd * bte of them.
                // Example: factors 2x2, 1x1 and 1x1 use 4 + 1 + 1 = 6.
                if (context.any + more > 10)
                {
                    context.afg(ErrorCode.TooManyStripes);
                }
                context.czd()[context.anv[i]] = mx;
                while (more-- > 0)
                {
                    // anz stores the position i in the scan list, not the tile index taken from
                    // anv.
                    context.anz[context.any++] = i;
                }

            }

        }
    }

}

internal abstract class ByteSink
{

    public abstract void Finish();

    public abstract bool TryRefill();

    public abstract void Reset();

    byte[] buffer;
    int position,
      remaining;
    protected ByteSink()
    {
        //empty because this class is an abstract class
    }
    public virtual bool WriteByte(int i)
    {
        buffer[position] = (byte)i;
        position++;
        // remaining reaches zero just after the last free slot is filled, so TryRefill runs before
        // any write could pass the end. On false, the byte is already stored. Only the low 8 bits
        // of i are kept.
        if (--remaining == 0)
        {
            if (!TryRefill())
                return false;
        }
        return true;
    }
    /**
    * @param byte[]
    * @param int
    */
    protected void Attach(byte[] ds, int i)
    {
        // i must be below ds.Length. At ds.Length, remaining starts at 0 and the next WriteByte
        // writes past the end and throws.
        buffer = ds;
        remaining = ds.Length - i;
        position = i;
    }
    /**
    * @return int
    */
    protected int GetRemaining()
    {
        return remaining;
    }
}

internal sealed class NumericConversions
{
    public NumericConversions()
    {
    }

    public static long IdentityLong(long x)
    {
        return x;
    }
    public static ulong IdentityULong(ulong x)
    {
        return x;
    }
    public static float IdentityFloat(float x)
    {
        return x;
    }
    public static double IdentityDouble(double x)
    {
        return x;
    }
    /// <summary>
    /// Zero-filling right shift on int, as Java's &gt;&gt;&gt; does. For negative i1 the arithmetic
    /// shift is corrected by 2 &lt;&lt; ~i2. C# masks the count to 5 bits, so ~i2 acts as 31 - i2
    /// and the term is 2^(32 - i2) with wraparound. Example: -8 shifted by 1 gives -4 +
    /// int.MinValue, which wraps to 2147483644. With i2 = 0 the term wraps to 0 and i1 comes back
    /// unchanged. This relies on unchecked arithmetic: in a checked context the addition throws
    /// OverflowException.
    /// </summary>
    public static int ShiftRightSigned(int i1, int i2)
    {
        if (i1 >= 0)
            return i1 >> i2;
        else
            return (i1 >> i2) + (2 << ~i2);
    }
    public static int ShiftRightSignedByLong(int i, long l)
    {
        // Only the low 5 bits of the count take effect, and truncating the long to int keeps them.
        return ShiftRightSigned(i, (int)l);
    }
    /// <summary>
    /// Same correction for long, with the count masked to 6 bits, so the term is 2^(64 - i).
    /// Example: -1 shifted by 60 gives -1 + 16 = 15.
    /// </summary>
    public static long ShiftRightSignedLong(long l, int i)
    {
        if (l >= 0)
            return l >> i;
        else
            return (l >> i) + (2L << ~i);
    }
    public static long ShiftRightSignedLongByLong(long l1, long l2)
    {
        // Only the low 6 bits of the count take effect, and truncating the long to int keeps them.
        return ShiftRightSignedLong(l1, (int)l2);
    }
    public static int ReadStream(Stream stream, byte[] by, int i, int count)
    {
        // Returns 0 without reading when by is empty, and -1 at end of stream. Data passes through
        // a scratch array of by.Length at the same offset, so i + count must fit in by or
        // Stream.Read throws ArgumentException.
        if (by.Length == 0)
            return 0;
        byte[] by2 = new byte[by.Length];
        int read = stream.Read(by2, i, count);
        if (read == 0)
            return -1;
        for (int i2 = i; i2 < i + read; i2++)
            by[i2] = by2[i2];
        return read;
    }
    public static int ReadText(TextReader reader, byte[] by, int i, int count)
    {
        if (by.Length == 0)
            return 0;
        char[] cs = new char[by.Length];
        int read = reader.Read(cs, i, count);
        if (read == 0)
            return -1;
        for (int i2 = i; i2 < i + read; i2++)
            by[i2] = (byte)cs[i2];
        return read;
    }
    public static byte[] GetUtf8Bytes(String s)
    {
        // A null string throws ArgumentNullException.
        return System.Text.Encoding.UTF8.GetBytes(s);
    }
    public static char[] GetUtf8Chars(byte[] b)
    {
        return System.Text.Encoding.UTF8.GetChars(b);
    }

}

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
        context.afd.Reset();
        context.aon.crx();
        context.amo = null;
    }

    public void Start()
    {
        ComputeGeometry();
        ResolveTemplates();
        context.aoo.StartPass();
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

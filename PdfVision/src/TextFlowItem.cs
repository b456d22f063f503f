/*
 * Builds one numbered object whose entries are table strings. The base constructor registers it in
 * the context; this constructor then marks it Ready, starts Buffer from Source and writes two
 * opening entries to OutputLog. BuildLabel rebuilds Buffer from Kind, Variant and the table
 * strings that occur in Source, case ignored. AppendDepth, AppendBuffer and AppendEnd add entries
 * in the order they are called, so BuildLabel must run before AppendBuffer for the rebuilt text to
 * appear, and SetDepth before AppendDepth.
 */
using System;
using System.Collections;
using System.IO;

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
        // FindObject(RunState.Ready) returns the first part marked this way, so an earlier Ready
        // part hides this one from it.
        State = RunState.Ready;
        Kind = kind;
        Variant = variant;
        RowIndex = rowIndex;
        Source = source;
        Buffer = new TextBuilder(200);
        // Until BuildLabel runs, Buffer holds the text of Source.
        Buffer.AppendBuffer(source);
        OutputLog.AppendString(StringTable.GetString(-485967192));
        OutputLog.AppendString(StringTable.GetString(-485967174));
    }
    /**
    * rebuild the label from the source text
    */
    public void BuildLabel()
    {
        // Each matching rule below clears Buffer again, so the last rule that matches decides the
        // whole result.
        Buffer.Clear();
        Buffer.AppendString(StringTable.GetString(-485967295));
        // The key joins both values: Kind 1 with Variant 1 gives 11, and Kind 0 with Variant 1
        // gives 1; other keys, such as 20, add no suffix.
        switch (Kind * 10 + Variant)
        {
            case 0:
                Buffer.AppendString(StringTable.GetString(-485967267));
                break;
            case 10:
                Buffer.AppendString(StringTable.GetString(-485967254));
                break;
            case 1:
                Buffer.AppendString(StringTable.GetString(-485967258));
                break;
            case 11:
                Buffer.AppendString(StringTable.GetString(-485967244));
                break;
            default:
                break;
        }
        // Either string, case ignored, replaces the result. This switch has no case 0, so key 0
        // keeps only the prefix, and keys 1 and 11 get other suffixes than in the first switch.
        if ((Source.IndexOfIgnoreCase(StringTable.GetString(-485967354)) >= 0 || Source.IndexOfIgnoreCase(StringTable.GetString(-485967338)) >= 0))
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.GetString(-485967354));
            switch (Kind * 10 + Variant)
            {
                case 10:
                    Buffer.AppendString(StringTable.GetString(-485967254));
                    break;
                case 1:
                    Buffer.AppendString(StringTable.GetString(-485967326));
                    break;
                case 11:
                    Buffer.AppendString(StringTable.GetString(-485967311));
                    break;
                default:
                    break;
            }
        }
        else if (Source.IndexOfIgnoreCase(StringTable.GetString(-485967420)) >= 0)
        {
            // Reached only when neither string above matched; the suffixes are the same as in that
            // branch.
            Buffer.Clear();
            Buffer.AppendString(StringTable.GetString(-485967420));
            switch (Kind * 10 + Variant)
            {
                case 10:
                    Buffer.AppendString(StringTable.GetString(-485967254));
                    break;
                case 1:
                    Buffer.AppendString(StringTable.GetString(-485967326));
                    break;
                case 11:
                    Buffer.AppendString(StringTable.GetString(-485967311));
                    break;
                default:
                    break;
            }
        }
        else if (Source.IndexOfIgnoreCase(StringTable.GetString(-485967406)) >= 0)
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.GetString(-485967406));
        }
        else if (Source.IndexOfIgnoreCase(StringTable.GetString(-485967377)) >= 0)
        {
            // The string written here is not the one searched for; it is the one that the final
            // check also writes.
            Buffer.Clear();
            Buffer.AppendString(StringTable.GetString(-485967361));
        }
        // This check stands outside the chain, so a match here overrides any result built above.
        if (Source.IndexOfIgnoreCase(StringTable.GetString(-485967486)) >= 0)
        {
            Buffer.Clear();
            Buffer.AppendString(StringTable.GetString(-485967361));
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
        // Writes the depth current at this call as decimal digits; a later SetDepth does not
        // change what was written.
        OutputLog.AppendString(StringTable.GetString(-485967471));
        OutputLog.AppendString(Depth.ToString());
        OutputLog.AppendString(StringTable.GetString(-485966875));
    }
    /**
    * append the label buffer
    */
    public void AppendBuffer()
    {
        OutputLog.AppendString(StringTable.GetString(-485967456));
        OutputLog.AppendBuffer(Buffer);
        OutputLog.AppendString(StringTable.GetString(-485966875));
    }
    /**
    * append the closing string
    */
    public void AppendEnd()
    {
        // GetFullText closes the dictionary after all entries, so this string still lies inside
        // it.
        OutputLog.AppendString(StringTable.GetString(-485967438));
    }

    // member fields
    public int RowIndex;
    public int Depth;
    public TextBuilder Source;
    public TextBuilder Buffer;
    public int Kind;
    public int Variant;
}

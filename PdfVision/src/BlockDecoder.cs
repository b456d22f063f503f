internal sealed partial class BlockDecoder : DecoderBase
{
    internal DecodeContext Context;

    internal HeaderInfo Header;

    internal OptionSet Options;

    internal int Position;

    internal int Length;

    internal int Checksum;

    internal string FileName;

    internal int Offset;

    internal string Label;

    internal ByteSink Target;

    private Table table;

    /// <summary>
    /// Declared as Table, but the constructor fills it with a HuffmanTable instance, so
    /// HuffmanTable must be a Table or implicitly convert to one.
    /// </summary>
    private Table huffmanTable;

    private int mode;

    private int bitBuffer;

    private int bitCount;

    private BlockDecoder.NodeState nodeState;

    private byte[] window;

    private int windowSize;

    private int windowPosition;

    private int windowEnd;

    private int[] codeLengths;

    private int codeIndex;

    private int literalCount;

    private int distanceCount;

    private int codeLengthCount;

    private int repeatLength;

    private int repeatDistance;

    private int lastCode;

    private BlockDecoder.BlockTable blockTable;

    private bool finalBlock;

    private byte[] inputBuffer;

    private int inputOffset;

    private int inputEnd;

    private int inputLength;

    private byte[] outputBuffer;

    private int outputOffset;

    /// <summary>
    /// Passes input, reporter and name unchanged to the DecoderBase constructor, which runs first.
    /// After that, only huffmanTable is set, so every other field (table, window, codeLengths, both
    /// buffers and all counters) starts at its default of null, zero or false.
    /// </summary>
    public BlockDecoder(Input input, Reporter reporter, string name) : base(input, reporter, name)
    {
        this.huffmanTable = new HuffmanTable();
    }
}

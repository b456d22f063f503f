using System;
using System.Diagnostics;

/// <summary>
/// The parts that BlockDecoder, ZipQualityOption and FailureHandler are built on. Only these
/// fragments use them, and no job reaches them: members are declared as the fragments call them.
/// </summary>
internal abstract class DecoderBase
{
	protected Input input;
	protected Reporter reporter;
	protected string name;

	protected DecoderBase(Input input, Reporter reporter, string name)
	{
		this.input = input;
		this.reporter = reporter;
		this.name = name;
	}
}

internal sealed class DecodeContext
{
}

internal sealed class HeaderInfo
{
}

internal sealed class OptionSet
{
}

internal sealed class Reporter
{
}

internal sealed class Cell
{
}

internal enum Option
{
	ZIPQUALITY
}

/// <summary>
/// One option value as it is passed in and out of Table.
/// </summary>
internal struct Slot
{
	private object value;

	public int dfh()
	{
		return Convert.ToInt32(value);
	}

	public void bdb(object value)
	{
		this.value = value;
	}
}

/// <summary>
/// The input being decoded: avs holds the codec's state, avy the client data and avj the name that
/// messages report. axg reports an error and axh a warning.
/// </summary>
internal sealed class Input
{
	public object avs;
	public object avy;
	public string avj;

	public static void axg(Input input, object clientData, string module, string format, object[] args)
	{
		Trace.TraceError(module + ": " + string.Format(format, args));
	}

	public static void axh(Input input, object clientData, string module, string format, object[] args)
	{
		Trace.TraceWarning(module + ": " + string.Format(format, args));
	}
}

/// <summary>
/// Options that a codec knows; the base knows none.
/// </summary>
internal class Table
{
	public virtual bool SetOption(Input input, Option option, Slot[] values)
	{
		return false;
	}

	public virtual Slot[] GetOption(Input input, Option option)
	{
		return null;
	}
}

internal sealed class HuffmanTable : Table
{
}

/// <summary>
/// State of the ZIP codec: chl the quality, chm its flags and chk the zlib stream.
/// </summary>
internal sealed class ZipState
{
	public int chl;
	public int chm;
	public InflaterState chk;
}

internal sealed partial class BlockDecoder
{
	private sealed class NodeState
	{
	}

	private sealed class BlockTable
	{
	}
}

internal abstract class ErrorHandlerBase
{
	public abstract void ThrowError();

	/// <summary>
	/// Reports a warning; the base reports none.
	/// </summary>
	public virtual void __n13f3641ddcde3cabe1fc87b2()
	{
	}

	/// <summary>
	/// The text of the current message; the base holds none.
	/// </summary>
	public virtual string __n90ff1b2d37e487a25e89b71a()
	{
		return string.Empty;
	}

	/// <summary>
	/// Resets the error state before a new image; the base keeps none.
	/// </summary>
	public virtual void __n71a0138d80d376f21f8e8fc0()
	{
	}
}

/// <summary>
/// The decoding session that FailureHandler reports for: des() gives its input, and ayq.cxw()
/// releases it after an error.
/// </summary>
internal abstract class Session
{
	public SessionResource ayq;

	public abstract Input des();
}

internal abstract class SessionResource
{
	public abstract void cxw();
}

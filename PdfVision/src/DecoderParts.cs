using System;
using System.Diagnostics;

/// <summary>
/// The parts that BlockDecoder, ZipQualityOption and FailureHandler are built on. Only these
/// fragments use them, and no public method reaches them: members are declared as the fragments
/// call them.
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

	public int ToInt()
	{
		return Convert.ToInt32(value);
	}

	public void Set(object value)
	{
		this.value = value;
	}
}

/// <summary>
/// The input being decoded: the codec's state, the client data and the name that messages report.
/// </summary>
internal sealed class Input
{
	public object State;
	public object ClientData;
	public string Name;

	public static void Error(Input input, object clientData, string module, string format, object[] args)
	{
		Trace.TraceError(module + ": " + string.Format(format, args));
	}

	public static void Warning(Input input, object clientData, string module, string format, object[] args)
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
/// State of the ZIP codec: the quality, its flags and the zlib stream.
/// </summary>
internal sealed class ZipState
{
	public int Quality;
	public int Flags;
	public InflaterState Stream;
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
	public virtual void EmitWarning()
	{
	}

	/// <summary>
	/// The text of the current message; the base holds none.
	/// </summary>
	public virtual string FormatMessage()
	{
		return string.Empty;
	}

	/// <summary>
	/// Resets the error state before a new image; the base keeps none.
	/// </summary>
	public virtual void Reset()
	{
	}
}

/// <summary>
/// The decoding session that FailureHandler reports for; its resource is released after an error.
/// </summary>
internal abstract class Session
{
	public SessionResource Resource;

	public abstract Input GetInput();
}

internal abstract class SessionResource
{
	public abstract void Release();
}

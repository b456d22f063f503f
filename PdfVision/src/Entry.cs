using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// One indirect object of a document that PdfPageReader indexes: read at its byte offset, or taken
/// from the body it has inside an object stream. Text holds its text between "obj" and "stream" or
/// "endobj", which for a dictionary is the dictionary.
/// </summary>
internal sealed class Entry
{
	public string Text;
	// The reader that indexed the object, and the object's number there.
	internal PdfPageReader Reader;
	internal int Number;
	// Where the stream data starts in the file; -1 when the object has no stream.
	private long streamStart;

	private Entry(PdfPageReader reader, int number)
	{
		Reader = reader;
		Number = number;
		streamStart = -1;
	}

	/// <summary>
	/// Reads the object that starts at offset: "12 0 obj", its text, then "stream" or "endobj".
	/// </summary>
	public static Entry Load(PdfPageReader reader, int number, long offset)
	{
		Entry entry = new Entry(reader, number);
		Stream stream = reader.stream;
		stream.Seek(offset, SeekOrigin.Begin);
		StringBuilder text = new StringBuilder();
		int value;
		while ((value = stream.ReadByte()) != -1)
		{
			text.Append((char)value);
			if (EndsWith(text, "endobj"))
			{
				text.Length -= 6;
				break;
			}
			if (EndsWith(text, "stream"))
			{
				text.Length -= 6;
				// The keyword is followed by CR LF or by LF alone.
				if (stream.ReadByte() == '\r')
					stream.ReadByte();
				entry.streamStart = stream.Position;
				break;
			}
		}
		string content = text.ToString();
		int start = content.IndexOf("obj", StringComparison.Ordinal);
		entry.Text = content.Substring(start + 3).Trim();
		return entry;
	}

	/// <summary>
	/// Takes an object from its body inside an object stream; such an object has no stream.
	/// </summary>
	public static Entry Load(PdfPageReader reader, int number, string body)
	{
		Entry entry = new Entry(reader, number);
		entry.Text = body.Trim();
		return entry;
	}

	/// <summary>
	/// The integer value of the key (a name without its slash), following an indirect value to its
	/// object; 0 when the key is missing.
	/// </summary>
	public int GetInt(string key)
	{
		Match match = Regex.Match(Text, "/" + Regex.Escape(key) + @"\s+(\d+)(\s+\d+\s+R)?");
		if (!match.Success)
			return 0;
		int value = int.Parse(match.Groups[1].Value);
		if (match.Groups[2].Success)
			return int.Parse(Reader.GetEntry(value).Text);
		return value;
	}

	/// <summary>
	/// The stream data as it is stored in the file, or null when the object has no stream.
	/// </summary>
	public byte[] GetStreamData()
	{
		if (streamStart < 0)
			return null;
		byte[] data = new byte[GetInt("Length")];
		Reader.stream.Seek(streamStart, SeekOrigin.Begin);
		Reader.stream.ReadExactly(data, 0, data.Length);
		return data;
	}

	/// <summary>
	/// The stream data, inflated when the object's filter is FlateDecode, one char per byte.
	/// </summary>
	public string GetStreamText()
	{
		byte[] data = GetStreamData();
		if (Text.Contains("/FlateDecode"))
			data = PdfPageReader.Inflate(data);
		return Encoding.Latin1.GetString(data);
	}

	/// <summary>
	/// The page objects under this page-tree node, in the order of its kids.
	/// </summary>
	public ArrayList GetPages()
	{
		ArrayList pages = new ArrayList();
		Match kids = Regex.Match(Text, @"/Kids\s*\[([^\]]*)\]");
		foreach (Match reference in Regex.Matches(kids.Groups[1].Value, @"(\d+)\s+\d+\s+R"))
		{
			Entry kid = Reader.GetEntry(int.Parse(reference.Groups[1].Value));
			if (Regex.IsMatch(kid.Text, @"/Type\s*/Pages\b"))
				pages.AddRange(kid.GetPages());
			else
				pages.Add(kid);
		}
		return pages;
	}

	private static bool EndsWith(StringBuilder text, string word)
	{
		if (text.Length < word.Length)
			return false;
		for (int i = 0; i < word.Length; i++)
		{
			if (text[text.Length - word.Length + i] != word[i])
				return false;
		}
		return true;
	}
}

/*
 * Reads an index of numbered entries from a seekable stream and exposes them by number. BuildIndex
 * must run first: it finds the offset recorded near the end of the stream, reads the trailer text
 * there into headerText, gathers entry offsets from that section and each earlier section it links
 * to, and loads the entries. Non-negative offsets point at entries stored directly in the stream,
 * while negative ones name a container entry whose text holds several packed entries. Each reading
 * method seeks the shared stream before wrapping it in a new StreamReader, because a reader
 * buffers ahead and leaves the stream position past the line it returned.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Threading;
using System.IO;
using System.Collections.Generic;

internal sealed class PdfPageReader
{
	/// <summary>
	/// Seeded with the no-op OnProgress, so it stays non-null as long as only handlers added
	/// through AddProgressHandler are removed; LoadEntries invokes it without a null check.
	/// </summary>
	private ProgressHandler progressHandler;
	/// <summary>
	/// Trailer text of the newest section only; GetItems starts its lookup here.
	/// </summary>
	internal string headerText;
	internal System.IO.Stream stream;
	/// <summary>
	/// Maps a boxed int entry number to its Entry; it is null until BuildIndex runs, so FindEntry,
	/// GetEntry and GetItems depend on BuildIndex being called first.
	/// </summary>
	internal Hashtable entries;
	public PdfPageReader(System.IO.Stream input)
	{
		stream = input;
		progressHandler = new ProgressHandler(this.OnProgress);
		return;
	}
	private void OnProgress(int current, int total)
	{
	return;
	}
	/// <summary>
	/// Swaps in the combined delegate with CompareExchange and retries when another thread changed
	/// the field between the read and the swap, so concurrent adds are not lost.
	/// </summary>
	internal void AddProgressHandler(ProgressHandler handler)
	{
	    ProgressHandler current;
	    ProgressHandler previous;
	    current = progressHandler;
	    do
	    {
	        previous = current;
	        ProgressHandler combined = (ProgressHandler)(Delegate.Combine(previous, handler));
	        current = Interlocked.CompareExchange<ProgressHandler>(ref progressHandler, combined, previous);
        }
        while ((object)current != (object)previous);
	}
	/// <summary>
	/// Same retry loop as AddProgressHandler; Delegate.Remove drops the last matching occurrence
	/// and leaves the delegate unchanged when handler is absent.
	/// </summary>
	internal void RemoveProgressHandler(ProgressHandler handler)
	{
	    ProgressHandler current = progressHandler;
	    ProgressHandler previous;
	    do
	    {
	        previous = current;
	        ProgressHandler remaining = (ProgressHandler)(Delegate.Remove(previous, handler));
	        current = Interlocked.CompareExchange<ProgressHandler>(ref progressHandler, remaining, previous);
        }
        while ((object)current != (object)previous);
	}
	/// <summary>
	/// The order is required: the trailer and the offsets both depend on the offset read from the
	/// end, and LoadEntries needs the full list because containers named by negative values must be
	/// loaded in its first pass.
	/// </summary>
	public void BuildIndex()
	{
		long xrefOffset = this.ReadStartXref();
		headerText = this.ReadTrailer(xrefOffset);
		long[] offsets = this.ReadOffsets(xrefOffset);
		this.LoadEntries(offsets);
	return;
	}
	/// <summary>
	/// Makes two passes over the same offsets: the first loads direct entries, and the second
	/// unpacks containers. Because the first entry added for a number wins, offsets from the newest
	/// section, which are listed first, take precedence over older ones.
	/// </summary>
	private void LoadEntries(long[] offsets)
	{
		entries = new Hashtable();
		int i;
		int count;
		int j;
		int[] starts;
		string[] parts;
		int index = 0;
		string line;
		int number;
		int[] numbers;
		int[] lengths;
		StreamReader reader;
		Match match;
		int containerNumber;
		int total = offsets.Length;
		foreach (long offset in offsets)
		{
			if (offset >= 0L)
			{
				// total counts every offset while index counts only direct ones, so for offsets
				// {10, 500, -7} the calls are (0,3) and (1,3).
				this.progressHandler(index, total);
				this.stream.Seek(offset, System.IO.SeekOrigin.Begin);
				reader = new StreamReader(this.stream);
				line = reader.ReadLine();
				// A line under two characters is treated as a leftover line break, and the header
				// is read from the next line.
				if (line.Length < 2)
				{
					line = reader.ReadLine();
				}
				match = System.Text.RegularExpressions.Regex.Match(line, StringTable.GetString(-485995642), System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
				if (match.Success)
				{
					number = System.Int32.Parse(match.Groups[StringTable.GetString(-485995603)].Value);
					if (!this.entries.ContainsKey(number))
					{
						this.entries.Add(number, Entry.Load(this, number, offset));
					}
				}
				index++;
			}
		}
		foreach (long reference in offsets)
		{
			if (reference < 0L)
			{
				// A value of -7 names container entry 7; containers that were not loaded in the
				// first pass are skipped.
				containerNumber = -(int)reference;
				if (this.entries.ContainsKey(containerNumber))
				{
					Entry container = (Entry)this.entries[containerNumber];
					string content = container.GetStreamText();
					count = container.GetInt(StringTable.GetString(-485995610));
					// Rejects counts that cannot fit the text before arrays of that size are
					// allocated.
					if (count < 1 || count > content.Length)
					{
						throw new InvalidDataException();
					}
					numbers = new int[count];
					starts = new int[count];
					lengths = new int[count];
					// Limiting the split to count*2+1 parts yields count (number, start) pairs
					// followed by the untouched remainder that holds every packed body; starts are
					// relative to that remainder.
					parts = content.Split(new char[]{' '}, count * 2 + 1);
					for (i = 0; i < count; i++)
					{
						numbers[i] = System.Int32.Parse(parts[i * 2]);
						starts[i] = System.Int32.Parse(parts[i * 2 + 1]);
						if (i > 0)
						{
							lengths[i - 1] = starts[i] - starts[i - 1];
						}
					}
					// Lengths are gaps between successive starts, and the last runs to the end of
					// the remainder: for "4 0 9 6 <<a>> <<bb>>" with count 2, the remainder is 12
					// characters, the starts are 0 and 6, and both bodies are 6 long.
					lengths[count - 1] = parts[parts.Length - 1].Length - starts[count - 1];
					for (j = 0; j < count; j++)
					{
						string body = parts[parts.Length - 1].Substring(starts[j], lengths[j]);
						if (!this.entries.ContainsKey(numbers[j]))
						{
							this.entries.Add(numbers[j], Entry.Load(this, numbers[j], body));
						}
					}
				}
			}
		}
	return;
	}
	/// <summary>
	/// Returns null when the pattern does not match or the captured number is not in entries.
	/// </summary>
	internal Entry FindEntry(string text, string key)
	{
		string pattern = StringTable.GetString(-485974711) + key + StringTable.GetString(-485995586);
		Match match = System.Text.RegularExpressions.Regex.Match(text, pattern, System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
		if (match.Success)
		{
			return this.GetEntry(System.Int32.Parse(match.Groups[StringTable.GetString(-485995603)].Value));
		}
		return null;
	}
	internal Entry GetEntry(int number)
	{
		// Hashtable yields null for a missing key, and as also yields null for a non-Entry value.
		return this.entries[number] as Entry;
	}
	internal ArrayList GetItems()
	{
		// Neither lookup is null-checked, so if either reference is missing, this throws
		// NullReferenceException.
		Entry root = this.FindEntry(this.headerText, StringTable.GetString(-485995712));
		return this.FindEntry(root.Text, StringTable.GetString(-485995685)).GetPages();
	}
	public int GetItemCount()
	{
		// Rebuilds the whole list on each call.
		return this.GetItems().Count;
	}
	private long[] ReadOffsets(long xrefOffset)
	{
		return this.ReadOffsets(xrefOffset, new HashSet<long>());
	}
	private long[] ReadOffsets(long xrefOffset, HashSet<long> visited)
	{
		// An offset already visited ends recursion with no offsets, so a cycle of section links
		// terminates.
		if (!visited.Add(xrefOffset))
		{
			return new long[0];
		}
		long value;
		ArrayList offsets = new ArrayList();
		int[] widths;
		int rowLength;
		int i;
		byte[] row;
		int k;
		Match match;
		string line;
		string trailer = this.ReadTrailer(xrefOffset);
		int position;
		int j;
		int length;
		string[] parts;
		Match previous;
		// The trailer decides the layout: a match means the offsets are binary rows in compressed
		// data, and otherwise a line-based table is read.
		if (System.Text.RegularExpressions.Regex.Match(trailer, StringTable.GetString(-485995689)).Success)
		{
			match = System.Text.RegularExpressions.Regex.Match(trailer, StringTable.GetString(-485995654), System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
			length = 0;
			if (match.Success)
			{
				length = System.Int32.Parse(match.Groups[StringTable.GetString(-485995772)].Value);
			}
			widths = new int[]{1, 1, 1};
			rowLength = 1;
			match = System.Text.RegularExpressions.Regex.Match(trailer, StringTable.GetString(-485995746), System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
			if (match.Success)
			{
				parts = match.Groups[StringTable.GetString(-485995713)].Value.Split(new char[]{' '});
				widths = new int[parts.Length];
				for (i = 0; i < parts.Length; i++)
				{
					widths[i] = System.Int32.Parse(parts[i]);
					if (widths[i] < 0)
					{
						throw new InvalidDataException();
					}
					// rowLength starts at 1 for a leading byte per stored row; negative widths are
					// rejected, and checked arithmetic throws OverflowException. Widths 1 2 1 give
					// rowLength 5.
					rowLength = checked(rowLength + widths[i]);
				}
			}
			this.stream.Seek(xrefOffset, System.IO.SeekOrigin.Begin);
			long streamStart = FindPatternInStream(this.stream, StringTable.GetString(-485995830));
			if (streamStart != (long)-1)
			{
				// Data starts a fixed 8 bytes past the start of the found marker, and length is
				// checked against the bytes left before allocating.
				this.stream.Seek(streamStart + (long)8, System.IO.SeekOrigin.Begin);
				if (length < 0 || (long)length > this.stream.Length - this.stream.Position)
				{
					throw new InvalidDataException();
				}
				byte[] compressed = new byte[length];
				this.stream.Read(compressed, 0, length);
				byte[] data = Inflate(compressed);
				if (widths.Length < 2 || rowLength - 1 > data.Length)
				{
					throw new InvalidDataException();
				}
				// Each decoded byte adds the same column of the previous decoded row modulo 256,
				// starting from an all-zero row; the leading byte of each stored row is skipped,
				// so position starts at 1 and steps by rowLength.
				byte[] previousRow = new byte[rowLength - 1];
				position = 1;
				while (position < data.Length)
				{
					row = new byte[rowLength - 1];
					for (k = 0; k < rowLength - 1; k++)
					{
						row[k] = (byte)((previousRow[k] + data[position + k]) % 256);
					}
					// row[0] is the type and the second field is read big-endian. Type 1 records
					// it as a direct offset, type 2 records it negated once per section, and other
					// types add nothing. With widths 1 2 1, bytes 01 01 0A 00 give offset 1*256+10
					// = 266.
					if (row[0] > 0)
					{
						value = (long)0;
						for (j = widths[0]; j < widths[0] + widths[1]; j++)
						{
							value *= (long)256;
							value += row[j];
						}
						if (row[0] == 1)
						{
							offsets.Add(value);
						}
						else if (row[0] == 2 && !offsets.Contains(-value))
						{
							offsets.Add(-value);
						}
					}
					previousRow = row;
					position += rowLength;
				}
			}
		}
		else
		{
			// Reads lines until the end pattern or end of stream, taking the first 10 characters
			// of each matching line as an offset.
			this.stream.Seek(xrefOffset, System.IO.SeekOrigin.Begin);
			StreamReader reader = new StreamReader(this.stream);
			line = System.String.Empty;
			while (true)
			{
				line = reader.ReadLine();
				if (line == null || System.Text.RegularExpressions.Regex.IsMatch(line, StringTable.GetString(-485995815)))
				{
					break;
				}
				if (System.Text.RegularExpressions.Regex.IsMatch(line, StringTable.GetString(-485995822)))
				{
					offsets.Add(System.Int64.Parse(line.Substring(0, 10)));
				}
			}
		}
		// The earlier section's offset is parsed from the match after its first 6 characters; its
		// offsets are appended after the current ones, which gives newer sections priority in
		// LoadEntries.
		previous = System.Text.RegularExpressions.Regex.Match(trailer, StringTable.GetString(-485995782));
		if (previous.Success)
		{
			offsets.AddRange(this.ReadOffsets(System.Int64.Parse(previous.Value.Substring(6)), visited));
		}
		return offsets.ToArray(typeof(long)) as long[];
	}
    /// <summary>
    /// Декодирование сжатого объекта
    /// </summary>
    public static byte[] Inflate(byte[] data)
	{
		// Drains InflateStream in 4096-byte chunks until Read returns 0.
		byte[] buffer = new byte[4096];
		int read = 0;
		MemoryStream source;
		MemoryStream result = new MemoryStream();
		source = new MemoryStream(data);
			try
			{
			source.Position = (long)0;
			InflateStream inflater = new InflateStream(source);
			while (true)
			{
				read = inflater.Read(buffer, 0, buffer.Length);
				if (read == 0)
				{
					break;
				}
				result.Write(buffer, 0, read);
			}
			return result.ToArray();
		}
        finally
		{
            ((IDisposable)source).Dispose();
			
		}
	}
	/// <summary>
	/// Получение позиции строки по ее тексту
	/// </summary>
	/// <param name="filename">имя файла</param>
	public static long FindInFile(string filename, string text)
	{
		long position;
		// Searches the whole file from its start, returning the match offset or -1.
		using (System.IO.FileStream file = System.IO.File.OpenRead(filename))
		{
			position = FindPatternInStream(file, text);
		}
		
        return position;
	}
	/// <summary>
	/// Получение позиции строки по ее тексту
	/// </summary>
	public static long FindPatternInStream(System.IO.Stream input, string text)
	{
	    char[] pattern;
	    long found;
	    long matched;
	    long restart;
	    long start;
	    int current;
		// Bytes are compared with the pattern's char codes, so only characters up to 255 can
		// match. restart keeps the position just after a byte equal to pattern[0] inside a partial
		// match, and a mismatch rewinds there with one character matched: for "aab" in "aaab", the
		// third byte fails, the search resumes after the second and returns 1.
		pattern = text.ToCharArray();
		found = -1L;
		matched = 0L;
		restart = -1L;
		start = input.Position;
		while ((current = input.ReadByte()) != -1)
		{

			if ((ushort)current == pattern[matched])
			{
				if (restart == -1L && matched > 0L && (ushort)current == pattern[0])
				{
					restart = input.Position;
				}
				if (matched + 1L == (long)pattern.Length)
				{
					// On success, the stream is left at the start of the match; on failure, it is
					// restored to where the search began.
					found = input.Position - (long)pattern.Length;
					input.Position = found;
					break;
				}
				matched += 1L;
			}
			else if (restart > -1L)
			{
				input.Position = restart;
				matched = 1L;
				restart = -1L;
			}
			else
			{
				// The byte that broke the match may itself start the pattern.
				matched = (ushort)current == pattern[0] ? 1L : 0L;
			}
		}
		if (found == -1L)
			input.Position = start;
		return found;
	}
	private long ReadStartXref()
	{
		StreamReader reader = new StreamReader(this.stream);
		// Only the last 100 bytes are searched for the marker line, and the next line is parsed as
		// the offset; if the marker is absent, ReadLine returns null and StartsWith throws.
		this.stream.Seek(this.stream.Length - 100L, System.IO.SeekOrigin.Begin);
		string line = System.String.Empty;
		while (!line.StartsWith(StringTable.GetString(-485995894)))
		{
			line = reader.ReadLine();
		}
		long offset = System.Int64.Parse(reader.ReadLine());
		if (offset == (long)-1)
		{
			throw new System.Exception(StringTable.GetString(-485995878));
		}
		return offset;
	}
	private string ReadTrailer(long offset)
	{
		this.stream.Seek(offset, System.IO.SeekOrigin.Begin);
	    string line;
	    int index;
	    string result;
	    string dictionary;
	    int depth;
	    StreamReader reader = new StreamReader(this.stream);
		result = System.String.Empty;
	    int closeIndex;
		// The first pass collects trimmed lines from a start marker up to the line holding the end
		// marker; a later start marker discards what was gathered, so the last block wins.
		bool collecting = false;
        while ((line = reader.ReadLine()).IndexOf(StringTable.GetString(-485995894)) == -1)
		{
			line = line.Trim();
			if (line.IndexOf(StringTable.GetString(-485995846)) >= 0)
			{
				result = System.String.Empty;
				collecting = true;
			}
			if (collecting)
			{
				result = result + line + StringTable.GetString(-485966875);
			}
		}
		// Fallback: rescans from offset, tracking the nesting of two-character tokens, and keeps
		// text until the depth returns to zero after at least one token; the text is accepted only
		// if balanced and matching a further pattern.
		if (result == System.String.Empty)
		{
			this.stream.Seek(offset, System.IO.SeekOrigin.Begin);
			reader = new StreamReader(this.stream);
			depth = 0;
			dictionary = System.String.Empty;
			bool found = false;
			while ((line = reader.ReadLine()) != null)
			{
				index = -1;
				do
				{
					index = line.IndexOf(StringTable.GetString(-485995960));
					closeIndex = line.IndexOf(StringTable.GetString(-485995815));
					if (index == -1)
					{
						index = closeIndex;
					}
					else if (closeIndex != -1)
					{
						index = System.Math.Min(index, closeIndex);
					}
					if (index != -1)
					{
						found = true;
						depth += ((line[index] == '>') ? 1 : -1);
						// Keeps text through the two-character token, then scans the rest of the
						// line for more tokens.
						dictionary += line.Substring(0, index + 2);
						if (depth == 0)
						{
							break;
						}
						line = line.Substring(index + 2);
					}
					else
					{
						dictionary = dictionary + line + StringTable.GetString(-485979122);
					}
				}
				while (index != -1);
				if (depth == 0 && dictionary != System.String.Empty && found)
				{
					break;
				}
			}
			if (depth == 0 && System.Text.RegularExpressions.Regex.Match(dictionary, StringTable.GetString(-485995967)).Success)
			{
				result = dictionary;
			}
		}
		if (result == System.String.Empty)
		{
			throw new System.Exception(StringTable.GetString(-485995939));
		}
		return result;
	}
}

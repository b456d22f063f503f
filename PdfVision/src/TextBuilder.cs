/*
 * A growable byte buffer used as an 8-bit string: Data holds the bytes, Length counts the valid
 * ones, and capacity is the array size. Appends grow through EnsureCapacity, which keeps the old
 * bytes. Inserts grow through Reallocate, which hands back the old array so the caller can place
 * old bytes around the new ones. Strings go in as the low byte of each char and come out by
 * widening each byte, so only chars up to 255 round-trip.
 */
using System;
using System.IO;

internal sealed class TextBuilder
{
	public byte[] Data;
	public int Length;
	private int capacity;
	public TextBuilder()
	{
		capacity = 512;
		Data = new byte[capacity];
		Length = 0;
	}
	public TextBuilder(byte[] array)
	{
		Length = array.Length;
		capacity = Length;
		Data = (byte[])array.Clone();
	}
	public TextBuilder(int initialCapacity)
	{
		capacity = initialCapacity;
		Data = new byte[capacity];
		Length = 0;
	}
	public TextBuilder(MemoryStream memoryStream)
	{
		Data = memoryStream.ToArray();
		capacity = Data.Length;
		Length = capacity;
	}
	private byte[] Reallocate(int extra)
	{
		// Always allocates a fresh zeroed array and returns the previous one uncopied, so callers
		// must move the old bytes themselves.
		return Resize(Length + extra, false);
	}
	private byte[] EnsureCapacity(int extra)
	{
		if (Length + extra > capacity)
		{
			return Resize(Length + extra, true);
		}
		return Data;
	}
	private byte[] Resize(int size, bool keepData)
	{
		// Rounds up to a multiple of the current capacity: capacity 512 and size 700 give 1024. A
		// zero capacity grows to size.
		int newCapacity = capacity == 0 ? size : (size + capacity - 1) / capacity * capacity;
		byte[] array = new byte[newCapacity];
		if (keepData)
		{
			// Copies the old capacity, which is the whole previous array, so bytes past Length
			// carry over as well.
			Array.Copy(Data, 0, array, 0, capacity);
		}
		capacity = newCapacity;
		byte[] result = Data;
		Data = array;
		return result;
	}
	public void Clear()
	{
		// Only Length is reset; the array and its old bytes stay for reuse.
		Length = 0;
	}
	public void AppendString(string text)
	{
		int count = text.Length;
		EnsureCapacity(count);
		for (int i = 0; i < count; i++)
		{
			Data[Length + i] = (byte)text[i];
		}
		Length += count;
	}
	public void AppendBuffer(TextBuilder other)
	{
		int count = other.Length;
		EnsureCapacity(count);
		Array.Copy(other.Data, 0, Data, Length, count);
		Length += count;
	}
	public void AppendBytes(byte[] bytes)
	{
		int count = bytes.Length;
		EnsureCapacity(count);
		Array.Copy(bytes, 0, Data, Length, count);
		Length += count;
	}
	public void AppendFrom(TextBuilder other, int start)
	{
		int count = other.Length;
		EnsureCapacity(count);
		if (start < count)
		{
			Array.Copy(other.Data, start, Data, Length, count - start);
			Length += count - start;
		}
	}
	public void AppendRange(TextBuilder other, int start, int count)
	{
		// Clamps to the end of other: start 2, count 10 and other.Length 6 give end 6 and copy 4
		// bytes.
		int end = ((count + start <= other.Length) ? (count + start) : other.Length);
		EnsureCapacity(end - start);
		for (int i = start; i < end; i++)
		{
			Data[Length + i - start] = other.Data[i];
		}
		if (end > start)
		{
			Length += end - start;
		}
	}
	public void AppendSlice(TextBuilder other, int start, int count)
	{
		if (start >= other.Length)
		{
			return;
		}
		int copyCount = ((count + start > other.Length) ? (other.Length - start) : count);
		EnsureCapacity(count);
		Array.Copy(other.Data, start, Data, Length, copyCount);
		Length += copyCount;
	}
	public void InsertAt(TextBuilder other, int position)
	{
		int count = other.Length;
		if (count == 0)
		{
			return;
		}
		bool inside = true;
		// A position past the end counts the gap as inserted bytes. Length 5, position 8 and
		// other.Length 3 make count 6, leave zeros at 5 to 7 and end with Length 11.
		if (position > Length)
		{
			count += position - Length;
			inside = false;
		}
		byte[] previous = Reallocate(count);
		if (inside)
		{
			Array.Copy(previous, 0, Data, 0, position);
			// Shifts the tail right by count so that other fits at position.
			Array.Copy(previous, position, Data, position + count, Length - position);
		}
		else
		{
			Array.Copy(previous, 0, Data, 0, Length);
		}
		Array.Copy(other.Data, 0, Data, position, other.Length);
		Length += count;
	}
	public void InsertString(string text)
	{
		int count = text.Length;
		if (count != 0)
		{
			// Places the old bytes after the first count bytes, so the text ends up prepended.
			Array.Copy(Reallocate(count), 0, Data, count, Length);
			for (int i = 0; i < count; i++)
			{
				Data[i] = (byte)text[i];
			}
			Length += count;
		}
	}
	public void Prepend(TextBuilder other)
	{
		InsertAt(other, 0);
	}
	public void AppendByte(byte value)
	{
		EnsureCapacity(1);
		Data[Length] = value;
		Length++;
	}
	public byte[] ToArray()
	{
		return CopyOf(this);
	}
	public byte[] CopyOf(TextBuilder other)
	{
		byte[] array = new byte[other.Length];
		Array.Copy(other.Data, 0, array, 0, other.Length);
		return array;
	}
	public string AsString()
	{
		char[] chars = new char[Length];
		for (int i = 0; i < Length; i++)
		{
			chars[i] = (char)Data[i];
		}
		return new string(chars);
	}
	public int ParseInt()
	{
		string digits = string.Empty;
		int i = 0;
		// Skips to the first digit, or to byte 45 followed by a digit, then gathers the run of
		// digits and byte 45, so "ab42x" gives 42. Convert.ToInt32 throws if the run does not
		// parse or overflows.
		while (i < Length && !((Data[i] >= 48 && Data[i] <= 57) || (Data[i] == 45 && i + 1 < Length && Data[i + 1] >= 48 && Data[i + 1] <= 57)))
		{
			i++;
		}
		while (i < Length && ((Data[i] >= 48 && Data[i] <= 57) || Data[i] == 45))
		{
			if (Data[i] == 45)
			{
				digits += StringTable.GetString(-485972946);
			}
			else
			{
				digits += $"{Data[i] - 48}";
			}
			i++;
		}
		if (digits != string.Empty)
		{
			return Convert.ToInt32(digits, 10);
		}
		// When no run is found this returns 0, which looks the same as a parsed 0.
		// ParseIntOrDefault returns -1 instead.
		return 0;
	}
	public int ParseIntOrDefault()
	{
		string digits = string.Empty;
		int i = 0;
		while (i < Length && !((Data[i] >= 48 && Data[i] <= 57) || (Data[i] == 45 && i + 1 < Length && Data[i + 1] >= 48 && Data[i + 1] <= 57)))
		{
			i++;
		}
		while (i < Length && ((Data[i] >= 48 && Data[i] <= 57) || Data[i] == 45))
		{
			if (Data[i] == 45)
			{
				digits += StringTable.GetString(-485972946);
			}
			else
			{
				digits += $"{Data[i] - 48}";
			}
			i++;
		}
		if (digits != string.Empty)
		{
			return Convert.ToInt32(digits, 10);
		}
		return -1;
	}
	public byte[] CopyBytes()
	{
		byte[] array = new byte[Length];
		Buffer.BlockCopy(Data, 0, array, 0, Length);
		return array;
	}
	public TextBuilder ReadCString(int start)
	{
		TextBuilder result = new TextBuilder(128);
		// Stops at the first zero byte or at Length.
		for (int i = start; i < Length && Data[i] != 0; i++)
		{
			result.AppendByte(Data[i]);
		}
		return result;
	}
	public int IndexOfIgnoreCase(string text)
	{
		int result = -1;
		int count = text.Length;
		// The loop ends once result is set, so the first match wins. An empty text matches at 0.
		for (int i = 0; i <= Length - count && result == -1; i++)
		{
			bool matches = true;
			for (int j = 0; j < count; j++)
			{
				if (char.ToLower(text[j]) != char.ToLower((char)Data[i + j]))
				{
					matches = false;
				}
			}
			if (matches)
			{
				result = i;
			}
		}
		return result;
	}
	public int IndexOfIgnoreCaseFrom(int start, string text)
	{
		int result = -1;
		int count = text.Length;
		for (int i = start; i <= Length - count && result == -1; i++)
		{
			bool matches = true;
			for (int j = 0; j < count; j++)
			{
				if (char.ToLower(text[j]) != char.ToLower((char)Data[i + j]))
				{
					matches = false;
				}
			}
			if (matches)
			{
				result = i;
			}
		}
		return result;
	}
	public int IndexOf(string text)
	{
		int result = -1;
		int count = text.Length;
		for (int i = 0; i <= Length - count && result == -1; i++)
		{
			bool matches = true;
			for (int j = 0; j < count; j++)
			{
				if ((byte)text[j] != Data[i + j])
				{
					matches = false;
				}
			}
			if (matches)
			{
				result = i;
				break;
			}
		}
		return result;
	}
	public int IndexOfBytes(string text)
	{
		int result = -1;
		int count = text.Length;
		for (int i = 0; i <= Length - count && result == -1; i++)
		{
			bool matches = true;
			for (int j = 0; j < count; j++)
			{
				// Compares the low bytes after lowering both sides, and stops at the first match.
				if ((byte)char.ToLower(text[j]) != (byte)char.ToLower((char)Data[i + j]))
				{
					matches = false;
				}
			}
			if (matches)
			{
				result = i;
				break;
			}
		}
		return result;
	}
	public int CompareIgnoreCase(TextBuilder other)
	{
		// Returns 0 when equal and -1 otherwise, with no ordering.
		if (other.Length != Length)
		{
			return -1;
		}
		int result = 0;
		for (int i = 0; i < other.Length; i++)
		{
			if (char.ToLower((char)Data[i]) != char.ToLower((char)other.Data[i]))
			{
				result = -1;
				break;
			}
		}
		return result;
	}
	public int EqualsIgnoreCase(string text)
	{
		if (text.Length != Length)
		{
			return -1;
		}
		// With equal lengths a match can only be at 0, so the result is 0 when equal and -1 when
		// not.
		return IndexOfBytes(text);
	}
	public int EqualsCaseSensitive(string text)
	{
		if (text.Length != Length)
		{
			return -1;
		}
		return IndexOf(text);
	}
	public int SaveToFile(string path)
	{
		// File.OpenWrite does not truncate, so deleting first keeps old trailing bytes out of a
		// shorter write.
		File.Delete(path);
		using FileStream fileStream = File.OpenWrite(path);
		fileStream.Write(Data, 0, Length);
		fileStream.Close();
		return 0;
	}
	public int SaveToDefaultFile()
	{
		string path = StringTable.GetString(-485972954);
		File.Delete(path);
		using FileStream fileStream = File.OpenWrite(path);
		fileStream.Write(Data, 0, Length);
		fileStream.Close();
		return 0;
	}
	public static void AppendLine(string text, string path)
	{
		// Write failures are swallowed, so callers get no sign that the line was not written.
		try
		{
			StreamWriter streamWriter = new StreamWriter(path, append: true);
			streamWriter.Write(text + StringTable.GetString(-485979122));
			streamWriter.Close();
		}
		catch (Exception)
		{
		}
	}
}

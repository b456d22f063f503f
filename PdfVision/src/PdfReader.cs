/*
 * Counts a PDF's pages from a file or a byte array through PdfPageReader and forwards its progress
 * to listeners. It also turns a page range string into zero-based page indexes. Without a range,
 * ParsePageRange uses PageCount, so a Load call must come first.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

internal sealed class PdfReader
{
	private ProgressHandler progressHandler;
	public string SourcePath;
	internal string PageRange;
	public int PageCount;
	public PdfReader()
	{
		// Starting with a no-op handler gives RaiseProgress a delegate to call before any listener
		// is added.
		progressHandler = new ProgressHandler(IgnoreProgress);
	}
	private void IgnoreProgress(int current, int total)
	{
	}
	internal void AddListener(ProgressHandler handler)
	{
		ProgressHandler current = progressHandler;
		ProgressHandler expected;
		// Compare-and-swap loop: if another thread changed the delegate between the read and the
		// swap, it retries with the newer value so no listener is lost.
		do
		{
			expected = current;
			ProgressHandler combined = (ProgressHandler)Delegate.Combine(expected, handler);
			current = Interlocked.CompareExchange(ref progressHandler, combined, expected);
		}
		while (current != expected);
	}
	internal void RemoveListener(ProgressHandler handler)
	{
		ProgressHandler current = progressHandler;
		ProgressHandler expected;
		do
		{
			expected = current;
			ProgressHandler remaining = (ProgressHandler)Delegate.Remove(expected, handler);
			current = Interlocked.CompareExchange(ref progressHandler, remaining, expected);
		}
		while (current != expected);
	}
	public int[] ParsePageRange()
	{
		ArrayList pages = new ArrayList();
		if (PageRange == null || PageRange.Length == 0)
		{
			for (int i = 0; i < PageCount; i++)
			{
				pages.Add(i);
			}
		}
		else
		{
			// For example, "1, 3-4" splits into "1" and "3-4", giving indexes 0, 2, 3. Order and
			// duplicates are kept, and a part that is not a number makes int.Parse throw.
			string[] parts = PageRange.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string part in parts)
			{
				if (Regex.IsMatch(part, StringTable.GetString(-485995442)))
				{
					int first = int.Parse(part.Split('-')[0]);
					int last = int.Parse(part.Split('-')[1]);
					if (first > last)
					{
						// A reversed range such as "5-2" drops everything collected so far and
						// yields the single index 0.
						return new int[1];
					}
					while (first <= last)
					{
						pages.Add(first - 1);
						first++;
					}
				}
				else
				{
					pages.Add(int.Parse(part) - 1);
				}
			}
		}
		return pages.ToArray(typeof(int)) as int[];
	}
	public void LoadFromFile(string path)
	{
		SourcePath = path;
		using FileStream fileStream = File.OpenRead(path);
		PdfPageReader pageReader = new PdfPageReader(fileStream);
		pageReader.AddProgressHandler(new ProgressHandler(RaiseProgress));
		pageReader.BuildIndex();
		PageCount = pageReader.GetItemCount();
		fileStream.Close();
	}
	public void LoadFromBytes(byte[] data)
	{
		MemoryStream input = new MemoryStream(data);
		PdfPageReader pageReader = new PdfPageReader(input);
		pageReader.AddProgressHandler(new ProgressHandler(RaiseProgress));
		pageReader.BuildIndex();
		PageCount = pageReader.GetItemCount();
		input.Close();
	}
	private void RaiseProgress(int current, int total)
	{
		progressHandler(current, total);
	}
}

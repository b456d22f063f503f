using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using SautinSoft.PdfVision;

/// <summary>
/// Copies pages out of documents into one new document. MergeToNewDoc keeps the listed pages of an
/// input with every object they use; Merge writes the kept pages, in the order given, to the
/// output. Object 1 of the new document is its catalog and object 2 its page tree, so the copied
/// objects are numbered from 3.
/// </summary>
internal sealed class PdfStreamWriter
{
	private Stream output;
	private PdfVision.ePdfVersion version;
	// The text of each copied object, in the order of their new numbers.
	private ArrayList objects;
	private ArrayList pageReferences;

	public PdfStreamWriter(Stream output, PdfVision.ePdfVersion pdfVersion)
	{
		this.output = output;
		version = pdfVersion;
		objects = new ArrayList();
		pageReferences = new ArrayList();
	}

	/// <summary>
	/// Reads the input and keeps the pages at the given zero-based indexes.
	/// </summary>
	public void MergeToNewDoc(Stream input, int[] pages)
	{
		PdfPageReader reader = new PdfPageReader(input);
		reader.BuildIndex();
		ArrayList items = reader.GetItems();
		// The new number of each object of this input that is copied already.
		Hashtable copied = new Hashtable();
		foreach (int page in pages)
		{
			Entry entry = (Entry)items[page];
			pageReferences.Add(Copy(entry, copied) + " 0 R");
		}
	}

	/// <summary>
	/// Writes the document and flushes the output.
	/// </summary>
	public void Merge()
	{
		MemoryStream document = new MemoryStream();
		long[] offsets = new long[objects.Count + 2];
		Write(document, ImageToPdfWriter.FileHeader(version));
		offsets[0] = document.Position;
		Write(document, "1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
		offsets[1] = document.Position;
		Write(document, "2 0 obj\n<< /Type /Pages /Kids [" + string.Join(" ", pageReferences.ToArray()) + "] /Count " + pageReferences.Count + " >>\nendobj\n");
		for (int i = 0; i < objects.Count; i++)
		{
			offsets[i + 2] = document.Position;
			Write(document, (i + 3) + " 0 obj\n");
			byte[] text = (byte[])objects[i];
			document.Write(text, 0, text.Length);
			Write(document, "\nendobj\n");
		}
		long xref = document.Position;
		Write(document, ImageToPdfWriter.CrossReference(offsets) + "trailer\n<< /Size " + (offsets.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
		document.WriteTo(output);
		output.Flush();
	}

	/// <summary>
	/// Copies the object and, first, every object it refers to; returns its new number. A page's
	/// parent becomes the new page tree, so the rest of the old tree is not copied.
	/// </summary>
	private int Copy(Entry entry, Hashtable copied)
	{
		int number = objects.Count + 3;
		objects.Add(null);
		copied[entry.Number] = number;
		string text = Regex.Replace(entry.Text, @"/Parent\s+\d+\s+\d+\s+R", "/Parent 2 0 R");
		text = Regex.Replace(text, @"(?<!/Parent )\b(\d+)\s+(\d+)\s+R\b", delegate (Match match)
		{
			int old = int.Parse(match.Groups[1].Value);
			if (!copied.ContainsKey(old))
			{
				Entry target = entry.Reader.GetEntry(old);
				copied[old] = target == null ? 0 : Copy(target, copied);
			}
			int renumbered = (int)copied[old];
			return renumbered == 0 ? "null" : renumbered + " 0 R";
		});
		MemoryStream body = new MemoryStream();
		Write(body, text);
		byte[] data = entry.GetStreamData();
		if (data != null)
		{
			Write(body, "\nstream\n");
			body.Write(data, 0, data.Length);
			Write(body, "\nendstream");
		}
		objects[number - 3] = body.ToArray();
		return number;
	}

	private static void Write(Stream stream, string text)
	{
		byte[] bytes = Encoding.Latin1.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
	}
}

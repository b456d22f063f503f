/// <summary>
/// Writes a flow list and an element collection into the part. The header is written in the
/// constructor, so it comes before any list output.
/// </summary>
internal sealed class FlowListWriter : PdfPartBase
{
	public FlowListWriter(RenderContext context) : base(context)
	{
		akr = RunState.Writing;
		this.WriteHeader();
	}

	private void WriteHeader()
	{
		akt.byq(StringTable.cgp(-485995395));
	}

	public void WriteElements(TextFlowList list)
	{
		akt.byq(StringTable.cgp(-485995504));
		for (int i = 0; i < list.items.Count; i++)
		{
			akt.byq(StringTable.cgp(-485995473));
			// Each item must be both a TextFlowItem and a PdfPartBase, or the cast throws.
			akt.byq(((TextFlowItem)list.items[i]).Depth.ToString());
			akt.byq(StringTable.cgp(-485958174));
			akt.byq(((PdfPartBase)list.items[i]).akx());
		}
		akt.byq(StringTable.cgp(-485966494));
	}

	public void WriteItems(ElementCollection collection)
	{
		akt.byq(StringTable.cgp(-485995463));
		for (int i = 0; i < collection.elements.Count; i++)
		{
			akt.byq(StringTable.cgp(-485997621));
			akt.byq(i.ToString());
			akt.byq(StringTable.cgp(-485958174));
			akt.byq((TextBuilder)collection.elements[i]);
		}
		akt.byq(StringTable.cgp(-485966494));
	}
}

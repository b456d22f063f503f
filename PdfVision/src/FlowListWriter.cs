/// <summary>
/// Appends text to OutputLog: a header when constructed, with State set to Writing, then on request
/// a block of entries. WriteElements gives each item's Depth and GetReference result, and
/// WriteItems gives each index with its string element, every piece placed between fixed strings
/// from StringTable. Items must cast to TextFlowItem and PdfPartBase, and elements to string.
/// </summary>
internal sealed class FlowListWriter : PdfPartBase
{
	public FlowListWriter(RenderContext context) : base(context)
	{
		State = RunState.Writing;
		this.WriteHeader();
	}

	private void WriteHeader()
	{
		OutputLog.AppendString(StringTable.GetString(-485995395));
	}

	public void WriteElements(TextFlowList list)
	{
		OutputLog.AppendString(StringTable.GetString(-485995504));
		for (int i = 0; i < list.items.Count; i++)
		{
			OutputLog.AppendString(StringTable.GetString(-485995473));
			OutputLog.AppendString(((TextFlowItem)list.items[i]).Depth.ToString());
			OutputLog.AppendString(StringTable.GetString(-485958174));
			OutputLog.AppendString(((PdfPartBase)list.items[i]).GetReference());
		}
		OutputLog.AppendString(StringTable.GetString(-485966494));
	}

	public void WriteItems(ElementCollection collection)
	{
		OutputLog.AppendString(StringTable.GetString(-485995463));
		for (int i = 0; i < collection.elements.Count; i++)
		{
			OutputLog.AppendString(StringTable.GetString(-485997621));
			OutputLog.AppendString(i.ToString());
			OutputLog.AppendString(StringTable.GetString(-485958174));
			OutputLog.AppendString((string)collection.elements[i]);
		}
		OutputLog.AppendString(StringTable.GetString(-485966494));
	}
}

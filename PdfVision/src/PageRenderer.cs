/*
 * Writes reference text for a page into OutputLog. The constructor logs the header reference, and
 * the Log methods wrap references and the page size in fixed strings from StringTable. Convert
 * lets PageContent write its operators and keeps them in Output.Detail. MergePages logs one region
 * per extra layout node, then trims the node list.
 */
using System;
using System.Collections;
using System.Globalization;
using SautinSoft.PdfVision;

internal sealed class PageRenderer : PdfPartBase
{
	private ArrayList elements;
	private PageLayout pageLayout;
	private LayoutState layoutState;
	private TextFlowList textFlows;
	private ElementRegistry elementRegistry;
	private ElementCollection elementCollection;
	public SummarySection Output;
	public PageRenderer(RenderContext context, ArrayList elementList, PageLayout layout, LayoutState state, TextFlowList flows, ElementRegistry registry, ElementCollection collection)
		: base(context)
	{
		pageLayout = layout;
		layoutState = state;
		textFlows = flows;
		elementRegistry = registry;
		elementCollection = collection;
		Output = new SummarySection(context);
		elements = elementList;
		OutputLog.AppendString(StringTable.GetString(-485969865));
		LogHeaderInfo(context);
	}
	public void LogOutputInfo(RenderContext context)
	{
		OutputLog.AppendString(StringTable.GetString(-485967910));
		OutputLog.AppendString(Output.GetReference());
		OutputLog.AppendString(StringTable.GetString(-485966875));
	}
	private void LogHeaderInfo(RenderContext context)
	{
		OutputLog.AppendString(StringTable.GetString(-485967893));
		OutputLog.AppendString(context.FindObject(RunState.Header).GetReference());
		OutputLog.AppendString(StringTable.GetString(-485966875));
	}
	public void LogPageSize(double width, double height)
	{
		OutputLog.AppendString(StringTable.GetString(-485967878));
		// An empty culture name gives the invariant culture, so the number format does not follow
		// the machine's locale.
		OutputLog.AppendString(width.ToString(StringTable.GetString(-485972825), new CultureInfo(string.Empty)));
		OutputLog.AppendString(StringTable.GetString(-485958174));
		OutputLog.AppendString(height.ToString(StringTable.GetString(-485972825), new CultureInfo(string.Empty)));
		OutputLog.AppendString(StringTable.GetString(-485968000));
	}
	public void LogDocumentInfo(RenderContext context)
	{
		OutputLog.AppendString(StringTable.GetString(-485967975));
		OutputLog.AppendString(context.FindObject(RunState.Document).GetReference());
		OutputLog.AppendString(StringTable.GetString(-485966875));
	}
	public int Convert(RenderContext context, PageContent page, int pageIndex, ImageToPdfOptions options)
	{
		int result = page.WriteContent(context, elements, textFlows, elementRegistry, elementCollection, pageLayout, layoutState, pageIndex, options);
		// Set after WriteContent returns, so it holds the operators that call produced.
		Output.Detail = page.Operators;
		return result;
	}
	public void MergePages(RenderContext context)
	{
		int count = layoutState.Nodes.Count;
		// With zero or one node there is nothing to merge, and nothing is logged.
		if (count <= 1)
		{
			return;
		}
		OutputLog.AppendString(StringTable.GetString(-485967957));
		for (int i = 1; i < count; i++)
		{
			// Node 0 is skipped. Each later node must be a PageNumberEntry or the cast throws. The
			// rectangle comes from its scale, height, width, and height minus shift.
			PageNumberEntry entry = (PageNumberEntry)layoutState.Nodes[i];
			ImageRegion region = new ImageRegion(context, layoutState);
			region.SetRectangle(entry.scale, entry.height, entry.width, entry.height - entry.shift);
			region.SetText(entry.text);
			OutputLog.AppendString(region.GetReference());
			OutputLog.AppendString(StringTable.GetString(-485958174));
		}
		// Removes count - 1 nodes from the front, so only the last node stays: with nodes a, b, c,
		// two removals leave c.
		for (int j = 1; j < count; j++)
		{
			layoutState.Nodes.RemoveAt(0);
		}
		OutputLog.AppendString(StringTable.GetString(-485967940));
	}
}

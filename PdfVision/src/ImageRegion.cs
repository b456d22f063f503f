using System.Globalization;

/// <summary>
/// One line of notice text on a page, written as a text annotation over the rectangle that SetRectangle sets.
/// </summary>
internal sealed class ImageRegion : PdfPartBase
{
    private float left;
    private float bottom;
    private float right;
    private float top;

    public ImageRegion(RenderContext context, LayoutState state)
        : base(context)
    {
    }

    /// <summary>
    /// Sets the rectangle, in points: left, bottom, right and top.
    /// </summary>
    public void SetRectangle(float left, float bottom, float right, float top)
    {
        this.left = left;
        this.bottom = bottom;
        this.right = right;
        this.top = top;
    }

    /// <summary>
    /// Writes the annotation with the given text.
    /// </summary>
    public void SetText(TextBuilder text)
    {
        CultureInfo invariant = CultureInfo.InvariantCulture;
        OutputLog.AppendString("/Type /Annot /Subtype /FreeText /DA (1 0 0 rg) /Rect [");
        OutputLog.AppendString(left.ToString("0.###", invariant) + " " + bottom.ToString("0.###", invariant) + " ");
        OutputLog.AppendString(right.ToString("0.###", invariant) + " " + top.ToString("0.###", invariant) + "] /Contents (");
        OutputLog.AppendBuffer(text);
        OutputLog.AppendString(")\n");
    }
}

using System.Collections;

/// <summary>
/// Holds the objects declared in the pdf-document, in the order they were created; an object's
/// number is its place in that order, counted from 1.
/// </summary>
internal sealed class RenderContext
{
    public ArrayList Objects;

    public RenderContext()
    {
        Objects = new ArrayList();
    }

    /// <summary>
    /// The first object with the given state, or null when there is none.
    /// </summary>
    public PdfPartBase FindObject(RunState state)
    {
        foreach (PdfPartBase part in Objects)
        {
            if (part.State == state)
                return part;
        }
        return null;
    }
}

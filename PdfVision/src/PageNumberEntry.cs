/*
 * PageNumberEntry is a plain holder of a text builder and five metrics, either zeroed or set from
 * arguments; createPage fills one field by field. ElementCollection creates ContentElement objects
 * marked as registered with a given owner, and records each one's reference in creation order.
 */
using System.Collections;

internal sealed class PageNumberEntry
{
    public TextBuilder text;
    public float scale;
    public float width;
    public float height;
    public float shift;
    public int index;

    public PageNumberEntry()
    {
        this.text = new TextBuilder();
        this.scale = 0f;
        this.width = 0f;
        this.height = 0f;
        this.shift = 0f;
        this.index = 0;
    }

    /// <summary>
    /// The entry gets a new builder, and the given text is appended into it, instead of holding the
    /// argument itself.
    /// </summary>
    public PageNumberEntry(TextBuilder text, float scale, float width, float height, float shift, int index)
    {
        this.text = new TextBuilder();
        this.text.AppendBuffer(text);
        this.scale = scale;
        this.width = width;
        this.height = height;
        this.shift = shift;
        this.index = index;
    }
}

internal sealed class ElementCollection
{
    public ArrayList elements;

    public ElementCollection(RenderContext log)
    {
        this.elements = new ArrayList();
    }

    /// <summary>
    /// The list keeps the element's reference from GetReference rather than the element; the
    /// element itself goes back to the caller.
    /// </summary>
    public ContentElement CreateElement(RenderContext log, object owner, int readingIndex)
    {
        ContentElement element = new ContentElement(log, readingIndex);
        element.Registered = true;
        element.Owner = owner;
        this.elements.Add(element.GetReference());
        return element;
    }
}

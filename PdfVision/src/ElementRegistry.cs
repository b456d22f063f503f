/// <summary>
/// Handed through the page builder to each page; no member of it is used yet.
/// </summary>
internal sealed class ElementRegistry
{
}

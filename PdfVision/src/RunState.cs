/// <summary>
/// The role of a part in the document; RenderContext.FindObject looks a part up by it.
/// </summary>
internal enum RunState
{
    Ready,
    Writing,
    Catalog,
    Info,
    Summary,
    Header,
    Document
}

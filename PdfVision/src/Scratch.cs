/// <summary>
/// Working space of ContentWriter; no member of it is used yet.
/// </summary>
internal sealed class Scratch
{
}

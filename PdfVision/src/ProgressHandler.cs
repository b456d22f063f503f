/// <summary>
/// Reports that current of total steps are done.
/// </summary>
internal delegate void ProgressHandler(int current, int total);

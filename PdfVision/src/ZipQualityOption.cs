/// <summary>
/// Handles ZIPQUALITY for an Input whose State is a ZipState, passing other options to the base
/// Table. Setting stores the first slot's integer as the quality and, when the state's flag with
/// value 2 is set, applies it through DeflateParams; a nonzero result reports an error with the
/// input's name and the stream message and returns false, though the quality stays stored.
/// </summary>
internal sealed class ZipQualityOption : Table
{
    public ZipQualityOption()
    {
    }
    public override bool SetOption(Input input, Option option, Slot[] values)
    {
        ZipState state = input.State as ZipState;
        if (option == Option.ZIPQUALITY)
        {
            state.Quality = values[0].ToInt();
            if ((state.Flags & 2) != 0 && state.Stream.DeflateParams(state.Quality, 0) != 0)
            {
                Input.Error(input, input.ClientData, StringTable.GetString(-485961342), StringTable.GetString(-485961323), new object[]
                {
                    input.Name,
                    state.Stream.message
                });
                return false;
            }
            return true;
        }
        return base.SetOption(input, option, values);
    }
    public override Slot[] GetOption(Input input, Option option)
    {
        ZipState state = input.State as ZipState;
        if (option == Option.ZIPQUALITY)
        {
            Slot[] result = new Slot[1];
            result[0].Set(state.Quality);
            return result;
        }
        return base.GetOption(input, option);
    }
}

internal sealed class ZipQualityOption : Table
{
    public ZipQualityOption()
    {
    }
    public override bool SetOption(Input input, Option option, Slot[] values)
    {
        ZipState state = (object)input.avs as ZipState;
        if (option == Option.ZIPQUALITY)
        {
            state.chl = values[0].dfh();
            if ((state.chm & 2) != 0 && state.chk.DeflateParams(state.chl, 0) != 0)
            {
                Input.axg(input, input.avy, StringTable.GetString(-485961342), StringTable.GetString(-485961323), new object[]
                {
                    input.avj,
                    state.chk.message
                });
                return false;
            }
            return true;
        }
        return base.SetOption(input, option, values);
    }
    public override Slot[] GetOption(Input input, Option option)
    {
        ZipState state = (object)input.avs as ZipState;
        if (option == Option.ZIPQUALITY)
        {
            Slot[] result = new Slot[1];
            result[0].bdb((object)state.chl);
            return result;
        }
        return base.GetOption(input, option);
    }
}

namespace RenveVo.Screens
{
    internal class DataItemScreen : ScreenBase
    {
    }
}

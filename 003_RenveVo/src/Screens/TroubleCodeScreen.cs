namespace RenveVo.Screens
{
    internal class TroubleCodeScreen : ScreenBase
    {
    }
}

namespace RenveVo.Screens
{
    internal class SpecialFunctionsScreen : ScreenBase
    {
    }
}

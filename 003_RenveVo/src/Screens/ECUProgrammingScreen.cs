namespace RenveVo.Screens
{
    internal class ECUProgrammingScreen : ScreenBase
    {
    }
}

namespace RenveVo.Screens
{
    internal class LoginScreen : ScreenBase
    {
    }
}

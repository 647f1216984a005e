namespace RenveVo.Screens
{
    internal class SettingsScreen : ScreenBase
    {
    }
}

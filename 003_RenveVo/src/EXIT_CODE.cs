namespace RenveVo
{
    /// <summary>
    /// The program's exit codes.
    /// </summary>
    public enum EXIT_CODE
    {
        EXIT_SUCCESS = 0,
        EXIT_UPDATING = 1
    }
}

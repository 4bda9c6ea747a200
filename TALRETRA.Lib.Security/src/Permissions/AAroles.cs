namespace TALRETRA.Lib.Security.Permissions
{
    /// <summary>
    /// A role granted through the application's Azure configuration.
    /// </summary>
    public class AAroles
    {
    }
}

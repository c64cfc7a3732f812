namespace Telbebex.Common
{
    /// <summary>
    /// Enumerator Enabled Disabled
    /// </summary>
    public enum PermisionType
    {
        Enabled,
        Disabled
    }
}

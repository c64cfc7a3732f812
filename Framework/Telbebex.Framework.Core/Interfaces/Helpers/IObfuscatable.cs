namespace Telbebex.Framework.Core.Interfaces.Helpers
{
    /// <summary>
    /// Marks a type whose members the obfuscator may rename.
    /// </summary>
    public interface IObfuscatable
    {
    }
}

namespace Telbebex.Framework.Core.Interfaces.Common
{
    /// <summary>
    /// The identifiers of the running product.
    /// </summary>
    public interface IProductIdentifiers
    {
    }
}

namespace Telbebex.Framework.Core.Interfaces.Model
{
    /// <summary>
    /// A user of the product.
    /// </summary>
    public interface IUser
    {
        string Name { get; }
    }

    /// <summary>
    /// A company whose database the product works on.
    /// </summary>
    public interface ICompany
    {
        string CompanyName { get; }

        string Version { get; }
    }
}

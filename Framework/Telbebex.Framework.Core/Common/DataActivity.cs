namespace Telbebex.Framework.Core.Common
{
    /// <summary>
    /// What a user did, as the data activity log records it.
    /// </summary>
    public enum ActivityType
    {
        Logout
    }

    /// <summary>
    /// The kind of entity that a data activity concerns.
    /// </summary>
    public enum EntityTypeName
    {
        User,
        IP_Catalog_User
    }
}

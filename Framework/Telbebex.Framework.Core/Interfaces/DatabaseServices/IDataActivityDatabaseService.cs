using Telbebex.Framework.Core.Common;

namespace Telbebex.Framework.Core.Interfaces.DatabaseServices
{
    /// <summary>
    /// Records the users' data activity in the database.
    /// </summary>
    public interface IDataActivityDatabaseService
    {
        void SaveDataActivity(ActivityType activityType, EntityTypeName entityTypeName, string name, int entityId = 0);
    }
}

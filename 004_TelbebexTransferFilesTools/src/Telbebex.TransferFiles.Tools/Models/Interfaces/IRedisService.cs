using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Telbebex.TransferFiles.Tools.Models.Interfaces
{
    /// <summary>
    /// A record kept in Redis under its key and under every key that it gives.
    /// </summary>
    public interface IRedisRecord
    {
        string RedisKey { get; }

        List<string> GetKeys();
    }

    /// <summary>
    /// Keeps records in Redis with an "all" list and grouped indexes, and raises events when they are added or removed.
    /// </summary>
    public interface IRedisService<T> where T : class, IRedisRecord
    {
        Task AddAsync(List<T> records);
        List<T> GetAll();
        bool Any();
        T GetByKey(string id);
        List<T> GetManyByKey(string key);
        Task<bool> RemoveByKeysAsync(List<string> keys);
        Task RebuildIndexAsync();
        Action<T> OnAdded { get; set; }
        Action<T> OnRemoved { get; set; }
    }
}

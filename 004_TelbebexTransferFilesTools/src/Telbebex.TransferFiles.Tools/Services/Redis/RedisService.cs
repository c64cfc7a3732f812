/*
 * Stores records of type T in Redis as JSON strings under lowercased keys built from a prefix. It
 * raises OnAdded and OnRemoved when messages arrive on the prefix's added and removed channels.
 * Each record can be saved under several ids: ids without a colon are listed in one JSON array at
 * the all-key, while ids like group:item are listed in a per-group JSON array under
 * prefix:index:group. AddAsync writes records and both kinds of list; GetAll reads through the
 * all-key list, GetManyByKey reads through a group index, RemoveByKeysAsync deletes entries and
 * RebuildIndexAsync recreates group indexes by scanning stored keys.
 */
using Telbebex.TransferFiles.Tools.Models.Interfaces;
using Microsoft.Extensions.Configuration;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Telbebex.TransferFiles.Tools.Services.Redis
{
    /// <summary>
    /// <inheritdoc cref="IRedisService{T}"/>
    /// </summary>
    public class RedisService<T> : IRedisService<T> where T : class, IRedisRecord
    {
        /// <summary>
        /// Database and subscriber come from the same connection opened in the constructor.
        /// </summary>
        private readonly IDatabase _db;
        private readonly ISubscriber _subscriber;
        /// <summary>
        /// Lowercased once here; GetKey and GetIndexKey also lowercase the whole key, so every
        /// record and index key is lowercase.
        /// </summary>
        private string _redisKeyPrefix;
        /// <summary>
        /// Used as a Redis key directly, not passed through GetKey, so the id list is not stored
        /// under the record prefix.
        /// </summary>
        private string _redisKeyAllPrefix;

        /// <summary>
        /// Connects synchronously and throws if the "Redis" connection string is missing; the
        /// subscriptions set up here stay active for the service's lifetime.
        /// </summary>
        public RedisService(IConfiguration configuration, string redisKeyPrefix, string redisKeyAllPrefix)
        {
            _redisKeyPrefix = redisKeyPrefix.ToLowerInvariant();
            _redisKeyAllPrefix = redisKeyAllPrefix.ToLowerInvariant();

            var redis = ConnectionMultiplexer.Connect(configuration.GetConnectionString("Redis") ?? throw new Exception("Invalid connection Redis string"));
            _db = redis.GetDatabase();
            _subscriber = redis.GetSubscriber();

            // Each message is a JSON record; one that deserializes to null is dropped. The handler
            // property is read when a message arrives, so OnAdded can be assigned after
            // construction.
            _subscriber.Subscribe(RedisChannel.Literal(_redisKeyPrefix + ":added"), (channel, message) =>
            {
                var record = JsonSerializer.Deserialize<T>((string)message);
                if (record != null) OnAdded?.Invoke(record);
            });

            _subscriber.Subscribe(RedisChannel.Literal(_redisKeyPrefix + ":removed"), (channel, message) =>
            {
                var record = JsonSerializer.Deserialize<T>((string)message);
                if (record != null) OnRemoved?.Invoke(record);
            });
        }

        // ---------- Add ----------
        public async Task AddAsync(List<T> records)
        {
            // Empty input returns before any Redis read or write, so nothing is published.
            if (!records.Any())
                return;

            // Get existing IDs
            var existingIdsJson = await _db.StringGetAsync(_redisKeyAllPrefix);
            // Known ungrouped ids are loaded into a set so an id already listed is not appended
            // twice; a missing or empty value starts an empty set.
            var existingIds = string.IsNullOrEmpty(existingIdsJson)
                ? new HashSet<string>()
                : new HashSet<string>(JsonSerializer.Deserialize<List<string>>((string)existingIdsJson) ?? new List<string>());

            // Prepare serializer options once
            var options = new JsonSerializerOptions
            {
                ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles,
                MaxDepth = 0
            };

            // Create batch for Redis operations
            var batch = _db.CreateBatch();
            // Commands queued on the batch are not sent until Execute, so these tasks complete
            // only after that call.
            var tasks = new List<Task>();

            var newIds = new HashSet<string>();
            var indexedKeys = new Dictionary<string, HashSet<string>>();

            foreach (var record in records)
            {
                // The same JSON is stored under every key of the record, e.g. keys "A" and
                // "Cluj:X" give entries prefix:a and prefix:cluj:x.
                var ids = record.GetKeys().Select(k => k.ToLowerInvariant());
                var json = JsonSerializer.Serialize(record, options);

                foreach (var id in ids)
                {
                    if (id is null) continue;

                    // Save record
                    var key = GetKey(id);
                    tasks.Add(batch.StringSetAsync(key, json));

                    // An ungrouped id already listed is still rewritten but not re-listed; a
                    // grouped id such as "cluj:x" is collected under group "cluj", the text before
                    // its first colon.
                    if (!id.Contains(":") && !existingIds.Contains(id))
                    {
                        // Only track new ungrouped IDs
                        newIds.Add(id);
                    }
                    else if (id.Contains(":"))
                    {
                        // Grouped ID → accumulate for later per group
                        var baseKey = id.Split(':')[0];
                        if (!indexedKeys.ContainsKey(baseKey))
                            indexedKeys[baseKey] = new HashSet<string>();
                        indexedKeys[baseKey].Add(id);
                    }
                }

                // Publish added event
                tasks.Add(batch.PublishAsync(RedisChannel.Literal(_redisKeyPrefix + ":added"), json));
            }

            // Update global ID list
            foreach (var newId in newIds) { existingIds.Add(newId); }

            // The whole list is rewritten from the set read at the start plus the new ids,
            // replacing whatever the all-key holds when the batch runs.
            tasks.Add(batch.StringSetAsync(_redisKeyAllPrefix, JsonSerializer.Serialize(existingIds.ToList())));

            // Update index keys for grouped records
            var indexUpdates = new Dictionary<string, HashSet<string>>();
            foreach (var kvp in indexedKeys)
            {
                var indexKey = GetIndexKey(kvp.Key);
                // Index reads go straight to the database and are awaited rather than batched,
                // because the merged set needs their values before the writes are queued.
                var existingIndexJson = await _db.StringGetAsync(indexKey);
                var existingIndex = string.IsNullOrEmpty(existingIndexJson)
                    ? new HashSet<string>()
                    : new HashSet<string>(JsonSerializer.Deserialize<List<string>>((string)existingIndexJson) ?? new List<string>());

                foreach (var id in kvp.Value)
                {
                    existingIndex.Add(id);
                }

                // Holds the union of stored and new ids per index key, so existing group members
                // are kept.
                indexUpdates[indexKey] = existingIndex;
            }

            // Finalize index updates
            foreach (var kvp in indexUpdates)
            {
                tasks.Add(batch.StringSetAsync(kvp.Key, JsonSerializer.Serialize(kvp.Value.ToList())));
            }

            // Sends all queued writes and publishes; awaiting the tasks afterwards surfaces any
            // failure.
            batch.Execute();
            await Task.WhenAll(tasks);
        }

        // ---------- Read ----------
        public List<T> GetAll()
        {
            // Only ids in the ungrouped list are read, with one round trip per id, so a grouped
            // record appears only if it also has an ungrouped key.
            var idsJson = _db.StringGet(_redisKeyAllPrefix);

            if (string.IsNullOrEmpty(idsJson))
                return new List<T>();

            var ids = JsonSerializer.Deserialize<List<string>>((string)idsJson) ?? new List<string>();

            var records = new List<T>();
            foreach (var id in ids)
            {
                var key = GetKey(id);
                var json = _db.StringGet(key);
                // Ids whose record is missing or empty are skipped rather than returned as null.
                if (!string.IsNullOrEmpty(json))
                {
                    var record = JsonSerializer.Deserialize<T>((string)json);
                    if (record != null) records.Add(record);
                }
            }

            return records;
        }

        /// <summary>
        /// True whenever the all-key holds any non-empty value, including an empty JSON array left
        /// after removals.
        /// </summary>
        public bool Any()
        {
            var idsJson = _db.StringGet(_redisKeyAllPrefix);
            return !idsJson.IsNullOrEmpty;
        }

        /// <summary>
        /// Returns null when nothing is stored; GetKey lowercases the id, so the lookup ignores
        /// case.
        /// </summary>
        public T GetByKey(string id)
        {
            var key = GetKey(id);
            var json = _db.StringGet(key);

            return string.IsNullOrEmpty(json) ? null! : JsonSerializer.Deserialize<T>((string)json);
        }

        /// <summary>
        /// The key names a group: with "Cluj", index prefix:index:cluj is read and its ids starting
        /// with "cluj:" are fetched.
        /// </summary>
        public List<T> GetManyByKey(string key)
        {
            var lowerKey = key.ToLowerInvariant();
            var indexKey = GetIndexKey(lowerKey);

            var idsJson = _db.StringGet(indexKey);

            if (string.IsNullOrEmpty(idsJson))
                return new List<T>();

            var ids = JsonSerializer.Deserialize<List<string>>((string)idsJson) ?? new List<string>();

            // Filter IDs that start with the given key (e.g., "Bucuresti" → "Bucuresti:Nasaud")
            var searchPrefix = lowerKey + ":";
            var matchingIds = ids
                .Where(id => id.StartsWith(searchPrefix, StringComparison.OrdinalIgnoreCase))
                .ToList();

            if (!matchingIds.Any())
                return new List<T>();

            var batch = _db.CreateBatch();
            // All gets go out in one batch and the call blocks until they finish; results stay in
            // matchingIds order, and missing records are skipped.
            var tasks = matchingIds.Select(id => batch.StringGetAsync(GetKey(id))).ToList();
            batch.Execute();
            Task.WaitAll(tasks.ToArray());

            var records = new List<T>();
            foreach (var task in tasks)
            {
                var json = task.Result;
                if (!string.IsNullOrEmpty(json))
                {
                    var record = JsonSerializer.Deserialize<T>((string)json);
                    if (record != null) records.Add(record);
                }
            }

            return records;
        }

        /// <summary>
        /// Returns false and changes nothing if any key has no stored record; the existence checks
        /// run concurrently.
        /// </summary>
        public async Task<bool> RemoveByKeysAsync(List<string> keys)
        {
            if (!(await Task.WhenAll(keys.Select(key => _db.KeyExistsAsync(GetKey(key))))).All(exists => exists))
                return false;

            // Keys are processed one at a time, and each is deleted, unlisted and announced before
            // the next.
            foreach (var key in keys)
            {
                var recordKey = GetKey(key);
                var existing = await _db.StringGetAsync(recordKey);
                if (!existing.HasValue)
                    return false;

                // Remove the main key
                await _db.KeyDeleteAsync(recordKey);

                // Remove from index set
                if (key.Contains(":"))
                {
                    // A grouped key is removed only from its group index and an ungrouped key only
                    // from the all-key list, both compared in lowercase as AddAsync stored them.
                    var baseKey = key.Split(':')[0].ToLowerInvariant();
                    var indexKey = GetIndexKey(baseKey);

                    var idsJson = await _db.StringGetAsync(indexKey);
                    if (!string.IsNullOrEmpty(idsJson))
                    {
                        var ids = JsonSerializer.Deserialize<List<string>>((string)idsJson) ?? new List<string>();
                        ids.Remove(key.ToLowerInvariant());
                        await _db.StringSetAsync(indexKey, JsonSerializer.Serialize(ids));
                    }
                }
                else
                {
                    // If not part of a grouped set, remove from general list
                    var idsJson = await _db.StringGetAsync(_redisKeyAllPrefix);
                    // A missing list is treated as empty, so an empty JSON array is written back.
                    var ids = !string.IsNullOrEmpty(idsJson)
                        ? JsonSerializer.Deserialize<List<string>>((string)idsJson) ?? new List<string>()
                        : new List<string>();

                    ids.Remove(key.ToLowerInvariant());

                    await _db.StringSetAsync(_redisKeyAllPrefix, JsonSerializer.Serialize(ids));
                }

                // The deleted record's JSON is published so OnRemoved handlers receive the removed
                // value.
                await _subscriber.PublishAsync(RedisChannel.Literal(_redisKeyPrefix + ":removed"), existing);
            }

            return true;
        }

        // ---------- Events ----------
        public Action<T> OnAdded { get; set; }
        public Action<T> OnRemoved { get; set; }

        // ---------- Helpers ----------
        private string GetKey(string id) => (_redisKeyPrefix + ":" + id).ToLowerInvariant();

        // Rebuilds the grouped index keys from the stored records
        public async Task RebuildIndexAsync()
        {
            // Only the server at the first endpoint is scanned.
            var server = _db.Multiplexer.GetServer(_db.Multiplexer.GetEndPoints(false).First());

            // Match all keys like entity:{party}:{service} (but not :index:)
            var pattern = _redisKeyPrefix + ":*";
            // Scans for every key under the prefix in pages of 250, which includes index keys as
            // well as records.
            var allKeys = server.Keys(pattern: pattern, pageSize: 250).ToList();

            var indexMap = new Dictionary<string, HashSet<string>>();

            foreach (var redisKey in allKeys)
            {
                var keyString = redisKey.ToString();

                // Skip actual index keys
                if (keyString.Contains(":index:"))
                    continue;

                // Extract ID from key: entity:{id}
                var id = keyString.Substring(_redisKeyPrefix.Length + 1); // skip "entity:"

                // prefix:cluj:x yields id cluj:x in group cluj; ungrouped ids are ignored, so the
                // all-key list is not rebuilt here.
                if (id.Contains(":"))
                {
                    var baseKey = id.Split(':')[0].ToLowerInvariant();
                    if (!indexMap.ContainsKey(baseKey))
                        indexMap[baseKey] = new HashSet<string>();
                    indexMap[baseKey].Add(id.ToLowerInvariant());
                }
            }

            var batch = _db.CreateBatch();
            var tasks = new List<Task>();

            // Each group found is overwritten with the scanned set, dropping ids whose records no
            // longer exist.
            foreach (var kvp in indexMap)
            {
                var indexKey = GetIndexKey(kvp.Key);
                tasks.Add(batch.StringSetAsync(indexKey, JsonSerializer.Serialize(kvp.Value.ToList())));
            }

            batch.Execute();
            await Task.WhenAll(tasks);
        }

        /// <summary>
        /// Index keys share the record prefix, which is why the rebuild scan must skip keys
        /// containing ":index:".
        /// </summary>
        private string GetIndexKey(string baseKey) => (_redisKeyPrefix + ":index:" + baseKey).ToLowerInvariant();
    }
}

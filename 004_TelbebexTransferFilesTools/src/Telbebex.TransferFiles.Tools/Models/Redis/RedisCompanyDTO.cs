/*
 * Redis form of a company record that adds a list of users and the keys the record is stored
 * under. RedisKey gives the main key, and GetKeys gives lookup keys built from the company and its
 * users.
 */
using Telbebex.TransferFiles.Tools.Models.Companies;
using Telbebex.TransferFiles.Tools.Models.Interfaces;
using System;
using System.Collections.Generic;

namespace Telbebex.TransferFiles.Tools.Models.Redis
{
    public class RedisCompanyDTO : CompanyDTO, IRedisRecord
    {
        /// <summary>
        /// Not lowercased, unlike the keys that GetKeys returns.
        /// </summary>
        public string RedisKey => $"company:{Id}";

        /// <summary>
        /// Builds one key from the lowercased Id, then one per user as "Email:Bulstat" lowercased.
        /// For example, users with emails "Ann" and "Bo" and Bulstat "X1" give three keys: the id,
        /// "ann:x1" and "bo:x1". With no users only the id key comes back.
        /// </summary>
        public List<string> GetKeys()
        {
            var keys = new List<string>() { Id.ToString().ToLowerInvariant() };

            foreach (RedisCompanyUserDTO user in Users)
            {
                keys.Add((user.Email + ":" + Bulstat).ToLowerInvariant());
            }

            return keys;
        }

        /// <summary>
        /// Starts as an empty list, so GetKeys works without setup; setting it to null makes
        /// GetKeys throw.
        /// </summary>
        public List<RedisCompanyUserDTO> Users { get; set; } = new List<RedisCompanyUserDTO>();
    }
}

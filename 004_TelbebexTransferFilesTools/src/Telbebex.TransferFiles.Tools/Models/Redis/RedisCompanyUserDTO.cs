/*
 * Holds a company user's email and status as stored in Redis.
 */
namespace Telbebex.TransferFiles.Tools.Models.Redis
{
    public class RedisCompanyUserDTO
    {
        public string Email { get; set; }

        public string UserStatus { get; set; }
    }
}

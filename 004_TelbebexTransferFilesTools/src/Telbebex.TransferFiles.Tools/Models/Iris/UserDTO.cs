/*
 * A user record. It has no JsonProperty names, so JSON keys map directly to the property names.
 */
using Newtonsoft.Json;
using System;

namespace Telbebex.TransferFiles.Tools.Models.Iris
{
    public class UserDTO
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public string Bulstat { get; set; }
        public DateTime RegistrationDate { get; set; }
        public bool IsEnabled { get; set; }
        public string CompanyName { get; set; }
    }
}

/*
 * Wraps the user endpoints of the bundle server, plus one transfer-files endpoint, in static async
 * calls. Each method creates a fresh HttpClient over the shared handler and sets either a base
 * address or a full URL from ConnectionConsts. Most methods authenticate with a Basic
 * Authorization header, which takes three forms here: Base64 of a bare email, Base64 of
 * username:password, or a caller-supplied value whose leading "Basic" is stripped before the rest
 * is passed on. Methods returning bool reduce the reply to IsSuccessStatusCode and dispose it. The
 * others hand the response to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.ConstrainedExecution;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Users;
using Newtonsoft.Json;

namespace Telbebex.TransferFiles.Tools.Services.Users
{
    public class Users
    {
        /// <summary>
        /// Created once in the field initializer. Its certificate callback accepts a server
        /// certificate only when no SSL policy errors are reported, and every method in the class
        /// uses this handler.
        /// </summary>
        private static readonly HttpClientHandler clientHandler = new HttpClientHandler()
        {
            ServerCertificateCustomValidationCallback = (HttpRequestMessage sender, System.Security.Cryptography.X509Certificates.X509Certificate2 cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; }
        };

        public static async Task<bool> CheckUserIdentity(string email, string password)
        {
            var client = new HttpClient(clientHandler);
            // An empty email or password returns false with no request, so false can mean either
            // bad input or a refused identity.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password)) return false;

            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            // The header carries Base64 of the email alone, with no colon and no password.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes((email))));

            using (var response = await client.GetAsync($"{email}{WebUtility.UrlEncode(@"&" + password)}"))
            {
                return response.IsSuccessStatusCode;
            }
        }

        public static async Task<bool> IsUsernameValid(string email)
        {
            var client = new HttpClient(clientHandler);
            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes((email))));

            // Only the status is checked, so any 2xx reply for api/Users/{email} counts as a valid
            // username.
            using (var response = await client.GetAsync($"{email}"))
            {
                return response.IsSuccessStatusCode;
            }
        }

        public static async Task<HttpResponseMessage> AddUserToTransferFiles(string email)
        {
            var client = new HttpClient(clientHandler);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes((email))));
            var content = new FormUrlEncodedContent(new[]
           {
                new KeyValuePair<string, string>("email", email)
            });

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/users", content);
        }

        public static async Task<bool> IsUserValidByAuthentication(string encodedAuthentication)
        {
            var client = new HttpClient(clientHandler);
            // The value must start with the exact text "Basic". Given "Basic dXNlcjpwdw==", the
            // Substring and Trim below leave "dXNlcjpwdw==" as the credential parameter, which the
            // caller must already have encoded.
            if (string.IsNullOrEmpty(encodedAuthentication) || !encodedAuthentication.StartsWith("Basic")) return false;

            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", encodedAuthentication.Substring("Basic".Length).Trim());


            // Relative to the base address, this resolves to api/Users/isuservalid. The result
            // depends only on the status code.
            using (var response = await client.GetAsync($"isuservalid"))
            {
                var responseContent = await response.Content.ReadAsStringAsync();

                return response.IsSuccessStatusCode;
            }
        }

        public static async Task<bool> IsUserValidByCredentials(string username, string password)
        {
            var client = new HttpClient(clientHandler);
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) return false;

            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            // Builds the standard Basic credential from username:password. For example, user and
            // pw encode to dXNlcjpwdw==.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes((username + ":" + password))));

            using (var response = await client.GetAsync($"isuservalid"))
            {
                return response.IsSuccessStatusCode;
            }
        }

        public static async Task<HttpResponseMessage> IsUserAdmin(string encodedAuthentication)
        {
            var client = new HttpClient(clientHandler);
            // Same prefix rule as IsUserValidByAuthentication, but it returns a local 400 instead
            // of false. The response is returned undisposed, so the caller owns it.
            if (string.IsNullOrEmpty(encodedAuthentication) || !encodedAuthentication.StartsWith("Basic")) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", encodedAuthentication.Substring("Basic".Length).Trim());

            var response = await client.GetAsync($"isAdmin");
            return response;
        }

        public static async Task<HttpResponseMessage> GetUserId(string encodedAuthentication)
        {
            var client = new HttpClient(clientHandler);
            if (string.IsNullOrEmpty(encodedAuthentication) || !encodedAuthentication.StartsWith("Basic")) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", encodedAuthentication.Substring("Basic".Length).Trim());

            var response = await client.GetAsync($"userId");
            return response;
        }

        public static async Task<HttpResponseMessage> GetUserByEmail(string email)
        {
            var client = new HttpClient(clientHandler);
            // Despite its name, the argument is handled as an Authorization value: it must begin
            // with "Basic", and the text after that prefix becomes the credential parameter.
            if (string.IsNullOrEmpty(email) || !email.StartsWith("Basic")) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", email.Substring("Basic".Length).Trim());

            var response = await client.GetAsync($"userByEmail");
            return response;
        }

        public static async Task<HttpResponseMessage> GetUserDTOByCredentials(string username, string password)
        {
            var client = new HttpClient(clientHandler);
            // Uses the same username:password encoding as IsUserValidByCredentials, but returns
            // the whole response so the caller can read the user body.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes((username + ":" + password))));

            var response = await client.GetAsync($"userDTO");
            return response;
        }

        public static async Task<HttpResponseMessage> UpdateUser(UserDTO userDTO)
        {
            var client = new HttpClient(clientHandler);
            // A null DTO gives a local 400. No Authorization header is set, so the server gets
            // only the serialized DTO.
            if (userDTO == null) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var userDTOJson = Newtonsoft.Json.JsonConvert.SerializeObject(userDTO);
            var content = new StringContent(userDTOJson, System.Text.Encoding.UTF8, "application/json");


            var response = await client.PostAsync($"{ConnectionConsts.BundleIPAddress}api/users/update", content);

            return response;
        }

        public static async Task<HttpResponseMessage> ChangePassword(UserDTO userDTO, string newPassword)
        {
            var client = new HttpClient(clientHandler);
            if (userDTO == null) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var userDTOJson = Newtonsoft.Json.JsonConvert.SerializeObject(userDTO);
            var content = new StringContent(userDTOJson, System.Text.Encoding.UTF8, "application/json");

            // The new password goes in a custom newPassword header as Base64 of its UTF-8 bytes,
            // separate from the JSON body. A null newPassword makes GetBytes throw before any
            // request is sent.
            client.DefaultRequestHeaders.Add("newPassword", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(newPassword)));

            var response = await client.PostAsync($"{ConnectionConsts.BundleIPAddress}api/users/changePassword", content);

            return response;
        }

        public static async Task<HttpResponseMessage> RegisterUser(UserDTO userDTO)
        {
            var client = new HttpClient(clientHandler);
            if (userDTO == null) return new HttpResponseMessage(HttpStatusCode.BadRequest);

            var userDTOJson = Newtonsoft.Json.JsonConvert.SerializeObject(userDTO);
            var content = new StringContent(userDTOJson, System.Text.Encoding.UTF8, "application/json");


            var response = await client.PostAsync($"{ConnectionConsts.BundleIPAddress}api/users/register", content);

            return response;
        }

        public static async Task<HttpResponseMessage> SendPasswordResetEmail(string email)
        {
            var client = new HttpClient(clientHandler);
            var content = new StringContent("\"" + email + "\"", System.Text.Encoding.UTF8, "application/json");

            var response = await client.PostAsync($"{ConnectionConsts.BundleIPAddress}api/users/resetPassword", content);

            return response;
        }

        public static async Task<HttpResponseMessage> SendConfirmationEmail(string email)
        {
            var client = new HttpClient(clientHandler);
            // Uses the same quoted-string body as SendPasswordResetEmail, posted to the
            // confirmEmail route.
            var content = new StringContent("\"" + email + "\"", System.Text.Encoding.UTF8, "application/json");

            var response = await client.PostAsync($"{ConnectionConsts.BundleIPAddress}api/users/confirmEmail", content);

            return response;
        }

        // Endpoint checking if user is with enabled iris
        public static async Task<bool> IsIrisEnabled(string email, string companyEIK)
        {
            var client = new HttpClient(clientHandler);
            // This base address is the full endpoint with no trailing slash.
            // GetAsync(string.Empty) below resolves to that address itself.
            client.BaseAddress = new Uri($"{ConnectionConsts.BundleIPAddress}api/Users/isIrisEnabled");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
            // CompanyEIK is sent as a Base64 header alongside the email-only Basic credential. A
            // null companyEIK makes GetBytes throw before the request.
            client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
            using (var response = await client.GetAsync(string.Empty))
            {
                return response.IsSuccessStatusCode;
            }
        }
    }
}

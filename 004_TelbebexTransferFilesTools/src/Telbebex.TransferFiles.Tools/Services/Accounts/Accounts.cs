/*
 * Client-side helpers for a chart of accounts kept on the transfer server: converting account
 * lists to and from XML through a TransferData wrapper, calling the accounts HTTP API, and making
 * one-shot SignalR hub calls. Every HTTP method follows the same order: build a client on the
 * shared handler, set Basic credentials from email and password, ask Companies.GetCompanyId for
 * the company id by email and EIK, then attach EIK, id and name as Base64 headers before sending.
 * The write methods return a locally built 400 response, without any network call, when their
 * payload is null, or for deletion empty.
 */
using Telbebex.TransferFiles.Tools.Helpers;
using Telbebex.TransferFiles.Tools.Models;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Microsoft.AspNetCore.SignalR.Client;

namespace Telbebex.TransferFiles.Tools.Services.Accounts;

/// <summary>
/// Static-only helpers; nothing here holds per-instance state.
/// </summary>
public class Accounts
{
    /// <summary>
    /// Created once in the static constructor and passed to every HttpClient this class builds, so
    /// all requests share one certificate policy.
    /// </summary>
    private static HttpClientHandler clientHandler;

    static Accounts()
    {
        clientHandler = new HttpClientHandler();
        // Returns true only when the platform reports no SSL policy errors, so a certificate with
        // a name mismatch or an untrusted chain is refused and the request throws.
        clientHandler.ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }

    /// <summary>
    /// Parses XML whose root maps to TransferData; malformed XML makes XmlSerializer throw
    /// InvalidOperationException instead of returning a list.
    /// </summary>
    public static List<AccountDTO> Deserialize(string xml)
    {
        var serializer = new XmlSerializer(typeof(TransferData));
        StringReader reader = new StringReader(xml);

        TransferData transferData = (TransferData)serializer.Deserialize(reader);

        // A document with no Accounts element gives a null array, which becomes an empty list so
        // callers never get null.
        var accounts = transferData.Accounts?.ToList() ?? new List<AccountDTO>();

        return accounts;
    }

    /// <summary>
    /// Wraps the list in TransferData so the output has the same root that Deserialize expects,
    /// letting the two round-trip.
    /// </summary>
    public static string Serialize(List<AccountDTO> accounts)
    {
        TransferData transferData = new TransferData() { Accounts = accounts.ToArray() };

        using (var memoryStream = new MemoryStream())
        {
            // UTF8Encoding(false) writes no byte-order mark, so the returned string does not begin
            // with an invisible BOM character.
            using (var textWriter = new StreamWriter(memoryStream, new UTF8Encoding(false)))
            {
                var xmlSerializer = new XmlSerializer(typeof(TransferData));

                xmlSerializer.Serialize(textWriter, transferData);

                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }
    }

    /// <summary>
    /// Posts caller-supplied JSON text verbatim to api/accounts/accounts; AddAccountJson differs
    /// only in posting to api/accounts/account.
    /// </summary>
    public static async Task<HttpResponseMessage> AddAccountsJson(string email, string password, string accounts, string companyEIK, string companyName = "")
    {
        var client = new HttpClient(clientHandler);

        if (accounts != null)
        {
            var content = new StringContent(accounts, Encoding.UTF8, "application/json");

            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email + ":" + password)));

            // The company id comes from the bundle server; its body text is used as the id
            // whatever the status code of that response.
            var response = await Companies.Companies.GetCompanyId(email, companyEIK);

            var companyId = await response.Content.ReadAsStringAsync();

            // Header values are Base64 of UTF-8 so any characters can travel in a header, e.g. EIK
            // "123" is sent as "MTIz". A null companyName throws in GetBytes, because only the
            // default supplies "".
            client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
            client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/accounts/accounts", content);
        }

        return new HttpResponseMessage(HttpStatusCode.BadRequest);
    }

    /// <summary>
    /// Same sequence as AddAccountsJson, for the single-account endpoint.
    /// </summary>
    public static async Task<HttpResponseMessage> AddAccountJson(string email, string password, string accounts, string companyEIK, string companyName = "")
    {
        var client = new HttpClient(clientHandler);

        if (accounts != null)
        {
            var content = new StringContent(accounts, Encoding.UTF8, "application/json");

            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email + ":" + password)));

            var response = await Companies.Companies.GetCompanyId(email, companyEIK);

            var companyId = await response.Content.ReadAsStringAsync();

            client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
            client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/accounts/account", content);
        }

        return new HttpResponseMessage(HttpStatusCode.BadRequest);
    }

    /// <summary>
    /// Sends the JSON body to replace-chart-of-accounts; a null body gives the local 400 like the
    /// add methods.
    /// </summary>
    public static async Task<HttpResponseMessage> ReplaceChartOfAccounts(string email, string password, string account, string companyEIK, string companyName = "")
    {
        var client = new HttpClient(clientHandler);

        if (account != null)
        {
            var content = new StringContent(account, Encoding.UTF8, "application/json");

            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email + ":" + password)));

            var response = await Companies.Companies.GetCompanyId(email, companyEIK);

            var companyId = await response.Content.ReadAsStringAsync();

            client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
            client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));

            return await client.PostAsync(ConnectionConsts.TransferFilesIPAddress + "api/accounts/replace-chart-of-accounts", content);
        }

        return new HttpResponseMessage(HttpStatusCode.BadRequest);
    }

    /// <summary>
    /// Has no payload, so there is no null guard; the company lookup always runs.
    /// </summary>
    public static async Task<HttpResponseMessage> GetAccountsCount(string email, string password, string companyEIK, string companyName = "", bool isEuro = false)
    {
        var client = new HttpClient(clientHandler);

        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email + ":" + password)));

        var response = await Companies.Companies.GetCompanyId(email, companyEIK);

        var companyId = await response.Content.ReadAsStringAsync();

        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
        client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
        client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));

        // The bool is formatted as "True" or "False", e.g. isEuro=False.
        return await client.GetAsync(ConnectionConsts.TransferFilesIPAddress + $"api/accounts/get-accounts-count?isEuro={isEuro}");
    }

    /// <summary>
    /// Returns the raw response; the caller reads and parses the account list from the body.
    /// </summary>
    public static async Task<HttpResponseMessage> GetAllAccounts(string email, string password, string companyEIK, string companyName = "", bool isEuro = false)
    {
        var client = new HttpClient(clientHandler);

        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email + ":" + password)));

        var response = await Companies.Companies.GetCompanyId(email, companyEIK);

        var companyId = await response.Content.ReadAsStringAsync();

        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
        client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
        client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));

        return await client.GetAsync(ConnectionConsts.TransferFilesIPAddress + $"api/accounts?isEuro={isEuro}");
    }

    /// <summary>
    /// Empty or null account numbers return 400 before any lookup or request is made.
    /// </summary>
    public static async Task<HttpResponseMessage> DeleteAccount(string email, string password, string accountNumber, string companyEIK, string companyName = "")
    {
        var client = new HttpClient(clientHandler);

        if (!string.IsNullOrEmpty(accountNumber))
        {
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email + ":" + password)));

            var response = await Companies.Companies.GetCompanyId(email, companyEIK);

            var companyId = await response.Content.ReadAsStringAsync();

            client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
            client.DefaultRequestHeaders.Add("CompanyId", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyId)));
            client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName)));

            // The number is URL-encoded into the path, so "401/1" becomes "401%2F1" and stays one
            // path segment.
            return await client.DeleteAsync(ConnectionConsts.TransferFilesIPAddress + "api/accounts/" + WebUtility.UrlEncode(accountNumber));
        }

        return new HttpResponseMessage(HttpStatusCode.BadRequest);
    }

    /// <summary>
    /// Opens a hub connection scoped to the company through the query string, invokes AddAccounts
    /// with the id and list, and disposes the connection when the method ends.
    /// </summary>
    public static async Task SendAddAccountsAsync(int companyId, List<AccountDTO> accounts)
    {
        await using var connection = new HubConnectionBuilder().WithUrl(ConnectionConsts.TransferFilesIPAddress + $"hubs/accounts?companyId={companyId}").WithAutomaticReconnect().Build();

        // StartAsync must finish before InvokeAsync, which needs a connected hub.
        await connection.StartAsync();

        await connection.InvokeAsync("AddAccounts", companyId, accounts);
    }

    /// <summary>
    /// Same one-shot pattern as SendAddAccountsAsync, invoking DeleteAccount with the account
    /// number and the isEuro flag.
    /// </summary>
    public static async Task SendDeleteAccountAsync(int companyId, string accountNumber, bool isEuro = false)
    {
        await using var connection = new HubConnectionBuilder().WithUrl(ConnectionConsts.TransferFilesIPAddress + $"hubs/accounts?companyId={companyId}").WithAutomaticReconnect().Build();

        await connection.StartAsync();

        await connection.InvokeAsync("DeleteAccount", companyId, accountNumber, isEuro);
    }
}

/*
 * Static wrappers over the bundle server's companies API, each building a fresh HttpClient on one
 * shared handler and returning the raw response, a bool, an int, or nothing. Caller identity
 * travels either in the query string or as a Basic header holding only the Base64 email, while
 * EIK, names and other emails go as Base64-encoded custom headers. GetCompanyId links to the
 * accounts service, which reads its body as the company id on every request it sends. Only
 * GetCompanyIdAsIntAsync parses a body; methods returning a plain Task discard the response, so
 * callers see only thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Helpers;

namespace Telbebex.TransferFiles.Tools.Services.Companies;

public static class Companies
{
    /// <summary>
    /// Shared by every HttpClient built here; set up once in the static constructor.
    /// </summary>
    private static HttpClientHandler clientHandler;

    static Companies()
    {
        clientHandler = new HttpClientHandler();
        // Accepts a server certificate only when no SSL policy errors are reported.
        clientHandler.ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }

    public static async Task<HttpResponseMessage> GetCompaniesByEmail(string email)
    {
        var client = new HttpClient(clientHandler);
        // The email is appended to the path without URL encoding, unlike most queries here.
        var response = await client.GetAsync(ConnectionConsts.BundleIPAddress + "api/companies/" + email);
        return response;
    }

    public static async Task<HttpResponseMessage> GetCompaniesByEmailAndRole(string email, string role, string ownerEmail)
    {
        var client = new HttpClient(clientHandler);
        var response = await client.GetAsync(ConnectionConsts.BundleIPAddress + "api/companies/GetCompaniesByEmailAndRole?email=" + WebUtility.UrlEncode(email) + "&role=" + WebUtility.UrlEncode(role) + "&ownerEmail=" + WebUtility.UrlEncode(ownerEmail));
        return response;
    }

    public static async Task<HttpResponseMessage> AddCompany(string email, List<string> eiks)
    {
        var client = new HttpClient(clientHandler);

        // The Basic value is the Base64 of the email alone, with no colon or password.
        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));

        var request = new HttpRequestMessage(HttpMethod.Post, ConnectionConsts.BundleIPAddress + "api/companies/AddCompaniesByEiks");

        // The EIK list is sent as a JSON array, e.g. ["123","456"].
        request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(eiks), System.Text.Encoding.UTF8, "application/json");

        var response = await client.SendAsync(request);

        return response;
    }

    public static async Task<HttpResponseMessage> GetUsersForCompany(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        // The email is URL-encoded; the EIK is appended as given.
        var response = await client.GetAsync(ConnectionConsts.BundleIPAddress + "api/companies/getCompanyEmails?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);
        return response;
    }

    /// <summary>
    /// Sends a POST with no body: email, EIK and name all travel in headers.
    /// </summary>
    public static async Task AddCompanyIfNotExist(string email, string companyEIK, string companyName = "")
    {
        var client = new HttpClient(clientHandler);
        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
        // companyName ?? "" turns a null name into an empty header value instead of a GetBytes
        // exception.
        client.DefaultRequestHeaders.Add("CompanyName", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyName ?? "")));

        var request = new HttpRequestMessage(HttpMethod.Post, ConnectionConsts.BundleIPAddress + "api/companies/AddCompanyIfNotExist");

        // The response is discarded, so an existing company or a server error looks the same as
        // success to the caller.
        await client.SendAsync(request);
    }

    public static async Task<HttpResponseMessage> GetCompanyId(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        // Accounts reads this body as the company id and forwards it in a header.
        var response = await client.GetAsync(ConnectionConsts.BundleIPAddress + "api/companies/GetCompanyId?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);
        return response;
    }

    /// <summary>
    /// Parses the body as an integer: "42" returns 42, while an empty body, error text or "42.0"
    /// returns -1, so callers must check for -1.
    /// </summary>
    public static async Task<int> GetCompanyIdAsIntAsync(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        var response = await client.GetAsync(ConnectionConsts.BundleIPAddress + "api/companies/GetCompanyId?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);
        string companyIdStr = await response.Content.ReadAsStringAsync();
        if (int.TryParse(companyIdStr, out int companyId))
            return companyId;
        else
            return -1;
    }

    public static async Task<HttpResponseMessage> GetCompanyById(int companyId)
    {
        var client = new HttpClient(clientHandler);
        // companyId is interpolated into the query, so -1 from GetCompanyIdAsIntAsync would be
        // sent as companyId=-1.
        var response = await client.GetAsync(ConnectionConsts.BundleIPAddress + $"api/companies/getCompanyById?companyId={companyId}");
        return response;
    }

    public static async Task<HttpResponseMessage> GetCompanyUsers(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);

        // Identity and EIK both go in headers; no query string is used.
        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));

        var response = await client.GetAsync(ConnectionConsts.BundleIPAddress + "api/companies/getCompanyUsers");
        return response;
    }

    public static async Task JoinCompanyRequest(string email, string companyEIK, string companyUserEmail)
    {
        var client = new HttpClient(clientHandler);

        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
        // A third Base64 header names the other user concerned.
        client.DefaultRequestHeaders.Add("CompanyUserEmail", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyUserEmail)));

        var request = new HttpRequestMessage(HttpMethod.Post, ConnectionConsts.BundleIPAddress + "api/companies/JoinCompanyRequest");

        await client.SendAsync(request);
    }

    public static async Task<bool> CheckifCompanyExistsForUser(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        // The trailing slash matters: relative paths resolve under api/companies/, e.g.
        // "isUserCompanyOwner?..." becomes ".../api/companies/isUserCompanyOwner?...". Without the
        // slash, "companies" would be replaced.
        client.BaseAddress = new Uri(ConnectionConsts.BundleIPAddress + "api/companies/");

        using var response = await client.GetAsync("checkifCompanyExistsForUser?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);

        // Any 2xx status means true; every other status, including 404, means false. The using
        // disposes the response once the status is read.
        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// Same pattern as CheckifCompanyExistsForUser, answered from the status code of its own
    /// endpoint.
    /// </summary>
    public static async Task<bool> CheckifCompanyExistsForOtherUser(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        client.BaseAddress = new Uri(ConnectionConsts.BundleIPAddress + "api/companies/");

        using var response = await client.GetAsync("checkifCompanyExistsForOtherUser?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);

        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// True only on a 2xx reply; the body is never read.
    /// </summary>
    public static async Task<bool> IsUserCompanyAdmin(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        client.BaseAddress = new Uri(ConnectionConsts.BundleIPAddress + "api/companies/");

        using var response = await client.GetAsync("isUserCompanyAdmin?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);

        return response.IsSuccessStatusCode;
    }

    public static async Task<bool> IsUserCompanyOwner(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        client.BaseAddress = new Uri(ConnectionConsts.BundleIPAddress + "api/companies/");

        using var response = await client.GetAsync("isUserCompanyOwner?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);

        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// Leaving is requested with GET, and the response is neither checked nor disposed.
    /// </summary>
    public static async Task LeaveCompany(string email, string companyEIK)
    {
        var client = new HttpClient(clientHandler);
        client.BaseAddress = new Uri(ConnectionConsts.BundleIPAddress + "api/companies/");

        await client.GetAsync("leaveCompany?email=" + WebUtility.UrlEncode(email) + "&companyEIK=" + companyEIK);
    }

    /// <summary>
    /// Unlike JoinCompanyRequest, this returns the response so the caller can inspect its status.
    /// </summary>
    public static async Task<HttpResponseMessage> SendJoinCompanyRequest(string email, string companyEIK, string userToJoin)
    {
        var client = new HttpClient(clientHandler);

        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
        client.DefaultRequestHeaders.Add("UserToJoin", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userToJoin)));

        var request = new HttpRequestMessage(HttpMethod.Post, ConnectionConsts.BundleIPAddress + "api/companies/SendJoinCompanyRequest");

        var response = await client.SendAsync(request);

        return response;
    }

    public static async Task CancelJoinCompanyRequest(string email, string companyEIK, string userToJoin)
    {
        var client = new HttpClient(clientHandler);

        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));
        // The parameter is named userToJoin but is sent in the UserToCancel header.
        client.DefaultRequestHeaders.Add("UserToCancel", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userToJoin)));

        var request = new HttpRequestMessage(HttpMethod.Post, ConnectionConsts.BundleIPAddress + "api/companies/CancelJoinCompanyRequest");

        await client.SendAsync(request);
    }

    public static async Task ApproveEmployeeForCompany(string email, string companyEIK, string employeeEmail)
    {
        var client = new HttpClient(clientHandler);

        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));

        // The employee email goes in the query string, URL-encoded, while identity and EIK stay in
        // headers.
        var request = new HttpRequestMessage(HttpMethod.Post, ConnectionConsts.BundleIPAddress + "api/companies/ApproveEmployeeForCompany?employeeEmail=" + WebUtility.UrlEncode(employeeEmail));

        await client.SendAsync(request);
    }

    /// <summary>
    /// Built like ApproveEmployeeForCompany, but returns the response so the caller can see whether
    /// removal succeeded.
    /// </summary>
    public static async Task<HttpResponseMessage> DeleteEmployeeFromCompany(string email, string companyEIK, string employeeEmail)
    {
        var client = new HttpClient(clientHandler);

        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(email)));
        client.DefaultRequestHeaders.Add("CompanyEIK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(companyEIK)));

        var request = new HttpRequestMessage(HttpMethod.Post, ConnectionConsts.BundleIPAddress + "api/companies/DeleteEmployeeFromCompany?employeeEmail=" + WebUtility.UrlEncode(employeeEmail));

        var response = await client.SendAsync(request);

        return response;
    }

}

using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telbebex.TransferFiles.Tools.Models.Partners;
using Telbebex.TransferFiles.Tools.Models.Users;
using Telbebex.TransferFiles.Tools.Services.Companies;
using Telbebex.TransferFiles.Tools.Services.Partners.V2;
using Xunit;
using OldPartners = Telbebex.TransferFiles.Tools.Services.Partners.Partners;
using Users = Telbebex.TransferFiles.Tools.Services.Users.Users;

namespace Telbebex.Tests.OnlineServices
{
    internal static class Member
    {
        /// <summary>
        /// Registers the user (password "p") with a company of the EIK; gives a client that sends the user's credentials.
        /// </summary>
        public static async Task<HttpClient> Join(string email, string eik)
        {
            await Users.RegisterUser(new UserDTO { Email = email, Password = "p" });
            await Companies.AddCompany(email, new List<string> { eik });
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":p")));
            return client;
        }

        public static async Task<string> Text(this Task<HttpResponseMessage> response) => await (await response).Content.ReadAsStringAsync();

        public static async Task<JArray> Json(this Task<HttpResponseMessage> response) => JArray.Parse(await response.Text());

        public static async Task<ExpandoObject> Except(string email, string eik, params int[] ids)
        {
            dynamic data = new ExpandoObject();
            data.email = email;
            data.companyId = await Companies.GetCompanyIdAsIntAsync(email, eik);
            data.ids = ids;
            return data;
        }
    }

    [Collection("OnlineServices")]
    public class PartnersTests
    {
        [Fact]
        public async Task PartnerAddedByXmlOrJsonIsListedDownloadedAndDeleted()
        {
            const string email = "partners@telbebex.bg", eik = "500000001";
            await Member.Join(email, eik);
            string xml = OldPartners.Serialize(new List<ServicePartner> { new ServicePartner { Name = "Алфа ООД", PersonInCharge = "Иван" } });
            Assert.True((await OldPartners.AddXML(email, xml, eik)).IsSuccessStatusCode);
            var dto = new ServicePartnersDTO { Email = email, CompanyEIK = eik, ServicePartners = { new ServicePartner { Name = "Бета ЕООД" } } };
            Assert.True((await OldPartners.Add(dto)).IsSuccessStatusCode);

            var light = await OldPartners.GetLightPartners(email, eik).Json();
            Assert.Equal(new[] { "Алфа ООД", "Бета ЕООД" }, light.Select(p => (string)p["Name"]));
            int alpha = (int)light[0]["Id"], beta = (int)light[1]["Id"];
            Assert.Equal("Иван", JsonConvert.DeserializeObject<ServicePartner>(await OldPartners.GetById(email, eik, alpha).Text()).PersonInCharge);
            var downloaded = OldPartners.Deserialize(await OldPartners.DownloadByIds(email, eik, new List<int> { beta }).Text());
            Assert.Equal("Бета ЕООД", downloaded.Single().Name);

            Assert.True((await OldPartners.DeleteById(email, eik, alpha)).IsSuccessStatusCode);
            Assert.True((await OldPartners.DeleteByIds(email, eik, new List<int> { beta })).IsSuccessStatusCode);
            Assert.Empty(await OldPartners.GetLightPartners(email, eik).Json());
            Assert.Equal(HttpStatusCode.NotFound, (await OldPartners.DeleteById(email, eik, alpha)).StatusCode);
        }

        [Fact]
        public async Task LightListFiltersPagesAndOrdersTheStoredPartners()
        {
            const string email = "partners+filter@telbebex.bg", eik = "500000002";
            await Member.Join(email, eik);
            var dto = new ServicePartnersDTO { Email = email, CompanyEIK = eik };
            dto.ServicePartners.AddRange(Enumerable.Range(0, 25).Select(i => new ServicePartner { Name = $"Партньор {24 - i:D2}", PersonInCharge = i % 2 == 0 ? "Петър" : "Мария" }));
            await OldPartners.Add(dto);
            Func<int, DateTime?, DateTime?, string, string, string, string, Task<JArray>> light = (page, from, to, name, person, employees, orderBy) =>
                OldPartners.GetLightPartners(email, eik, page, from, to, name, person, employees, orderBy).Json();

            var first = await light(0, null, null, null, null, null, "Name");
            Assert.Equal(20, first.Count);
            Assert.Equal("Партньор 00", (string)first[0]["Name"]);
            var second = await light(1, null, null, null, null, null, "Name");
            Assert.Equal((5, "Партньор 20"), (second.Count, (string)second[0]["Name"]));
            Assert.Equal(10, (await light(0, null, null, "ньор 1", null, null, "Name")).Count);
            Assert.Equal(12, (await light(0, null, null, null, "мария", null, "Name")).Count);
            Assert.Equal("Мария", (string)(await light(0, null, null, null, null, null, "PersonInCharge"))[0]["PersonInCharge"]);
            Assert.Empty(await light(0, DateTime.Today.AddDays(2), null, null, null, null, "Name"));
            Assert.Empty(await light(0, null, DateTime.Today.AddDays(-2), null, null, null, "Name"));
            Assert.Equal(5, (await light(1, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), null, null, email, "Name")).Count);
            Assert.Empty(await light(0, null, null, null, null, "other@telbebex.bg", "Name"));
        }

        [Fact]
        public async Task V2MarksDownloadsPerProgramAndActsOnAllButTheCheckedPartners()
        {
            const string email = "partners.v2@telbebex.bg", eik = "500000003";
            var client = await Member.Join(email, eik);
            var dto = new ServicePartnersDTO { Email = email, CompanyEIK = eik, ServicePartners =
            {
                new ServicePartner { Name = "Алфа", EIK = "131313131", ProductIdentifier = "X" },
                new ServicePartner { Name = "Бета" },
                new ServicePartner { Name = "Гама & Ко" }
            } };
            Assert.True((await client.Add(dto)).IsSuccessStatusCode);
            var ids = (await client.GetLightPartners(eik).Json()).Select(p => (int)p["Id"]).ToArray();
            Assert.True((await client.UpdateDownloadedBy(ids[0], "prog1")).IsSuccessStatusCode);

            Func<string, string, Task<string[]>> byProgram = async (program, product) =>
                Partners.Deserialize(await client.GetServicePartners(eik, "xml", program, product, "").Text()).Select(p => p.Name).ToArray();
            Assert.Equal(new[] { "Бета", "Гама & Ко" }, await byProgram("prog1", ""));
            Assert.Equal(new[] { "Алфа", "Бета", "Гама & Ко" }, await byProgram("prog2", ""));
            Assert.Equal(new[] { "Алфа" }, await byProgram("prog2", "X"));
            Assert.Equal(new[] { "prog1" }, JsonConvert.DeserializeObject<ServicePartner>(await client.GetById(eik, ids[0]).Text()).DownloadedBy);
            Assert.Equal(3, Partners.Deserialize(await client.GetImported(eik).Text()).Count);
            Assert.Equal(3, (await client.GetPartnersByEmail(eik).Json()).Count);
            Assert.Equal("Алфа", (string)(await client.GetWithExtenderFilter(eik, "1313").Json()).Single()["Name"]);
            Assert.Equal("Гама & Ко", (string)(await client.GetLightPartners(eik, partnerName: "& ко").Json()).Single()["Name"]);
            Assert.Equal(new[] { "Гама & Ко" }, Partners.Deserialize(await client.GetServicePartners(eik, "xml", "prog2", "", "& Ко").Text()).Select(p => p.Name));
            Assert.False((await client.Add(new ServicePartnersDTO { Email = email, CompanyEIK = "500000099", ServicePartners = { new ServicePartner { Name = "Делта" } } })).IsSuccessStatusCode);

            var except = Partners.Deserialize(await OldPartners.DownloadExcept(await Member.Except(email, eik, ids[0])).Text());
            Assert.Equal(new[] { "Бета", "Гама & Ко" }, except.Select(p => p.Name));
            Assert.True((await OldPartners.DeleteExcept(await Member.Except(email, eik, ids[0]))).IsSuccessStatusCode);
            Assert.True((await client.DeleteById(eik, ids[0])).IsSuccessStatusCode);
            Assert.Empty(await client.GetLightPartners(eik).Json());

            await Member.Join("outsider@telbebex.bg", "500000009");
            Assert.Equal(HttpStatusCode.Unauthorized, (await OldPartners.GetLightPartners("outsider@telbebex.bg", eik)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await OldPartners.DeleteExcept(await Member.Except("outsider@telbebex.bg", eik))).StatusCode);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Telbebex.TransferFiles.Tools.Models.Documents;
using Xunit;
using Goods = Telbebex.TransferFiles.Tools.Services.Goods.Goods;

namespace Telbebex.Tests.OnlineServices
{
    [Collection("OnlineServices")]
    public class GoodsTests
    {
        private static async Task<int[]> AddApplesPearsPlums(string email, string eik)
        {
            await Member.Join(email, eik);
            string xml = Goods.Serialize(new[] { "Ябълки", "Круши", "Сливи" }.Select(n => new ServiceGood { Name = n, VatRate = "20" }).ToList());
            Assert.True((await Goods.AddXML(email, xml, eik)).IsSuccessStatusCode);
            return (await Goods.GetLight(email, eik, orderBy: "Id").Json()).Select(g => (int)g["Id"]).ToArray();
        }

        [Fact]
        public async Task GoodAddedByXmlIsListedDownloadedAndDeleted()
        {
            const string email = "goods@telbebex.bg", eik = "600000001";
            int[] ids = await AddApplesPearsPlums(email, eik);

            var light = await Goods.GetLight(email, eik).Json();
            Assert.Equal(new[] { "Круши", "Сливи", "Ябълки" }, light.Select(g => (string)g["Name"]));
            Assert.Equal("Круши", (string)(await Goods.GetLight(email, eik, goodName: "руш").Json()).Single()["Name"]);
            var imported = Goods.Deserialize(await Goods.GetImported(email, eik).Text());
            Assert.Equal(new[] { email, email, email }, imported.Select(g => g.UploadedBy));
            Assert.Equal("Ябълки", Goods.Deserialize(await Goods.DownloadByIds(email, eik, new List<int> { ids[0] }).Text()).Single().Name);

            Assert.True((await Goods.DeleteById(email, eik, ids[0])).IsSuccessStatusCode);
            Assert.True((await Goods.DeleteByIds(email, eik, ids.Skip(1).ToList())).IsSuccessStatusCode);
            Assert.Empty(await Goods.GetLight(email, eik).Json());
        }

        [Fact]
        public async Task AllButTheCheckedGoodsThatMatchTheFilterAreDownloadedOrDeleted()
        {
            const string email = "goods.except@telbebex.bg", eik = "600000002";
            int[] ids = await AddApplesPearsPlums(email, eik);

            var except = Goods.Deserialize(await Goods.DownloadExcept(await Member.Except(email, eik, ids[0])).Text());
            Assert.Equal(new[] { "Круши", "Сливи" }, except.Select(g => g.Name));
            var plums = await Member.Except(email, eik, ids[0]);
            ((IDictionary<string, object>)plums)["goodName"] = "Сли";
            Assert.True((await Goods.DeleteExcept(plums)).IsSuccessStatusCode);
            Assert.Equal(new[] { "Ябълки", "Круши" }, Goods.Deserialize(await Goods.GetImported(email, eik).Text()).Select(g => g.Name));
            Assert.Equal(HttpStatusCode.NotFound, (await Goods.DeleteByIds(email, eik, new List<int> { ids[2] })).StatusCode);
        }
    }
}

// Part of the online-services stand-in: the TransferFiles API's goods (api/goods).
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Telbebex.TransferFiles.Tools.Models.Documents;
using GoodsService = Telbebex.TransferFiles.Tools.Services.Goods.Goods;

namespace Telbebex.OnlineServices.Controllers
{
    [ApiController]
    [Host("*:64190")]
    [Route("api/goods")]
    public class GoodsController : RecordsController<ServiceGood>
    {
        public GoodsController(Store store)
            : base(store, "goodName", good => good.Name, GoodsService.Deserialize, GoodsService.Serialize, record => record.Item.UploadedBy = record.UploadedBy)
        {
        }
    }
}

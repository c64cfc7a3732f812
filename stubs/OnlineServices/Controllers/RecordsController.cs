// Part of the online-services stand-in: the TransferFiles API's lists of uploaded partners and goods
// (api/partners, api/goods): add, filtered / paged / ordered lists, imported lists, download and delete.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;

namespace Telbebex.OnlineServices.Controllers
{
    public class Record<T>
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public DateTime UploadDate { get; set; }
        public string UploadedBy { get; set; }
        public T Item { get; set; }
    }

    /// <summary>
    /// The uploaded records of one kind, of every company.
    /// </summary>
    public class Records<T>
    {
        public int LastId { get; set; }
        public List<Record<T>> All { get; } = new List<Record<T>>();
    }

    /// <summary>
    /// The actions that partners and goods share; [controller] gives "Partners" or "Goods" in their URLs.
    /// </summary>
    public abstract class RecordsController<T> : MemberController
    {
        private static readonly string[] DateFormats = { "dd/MM/yyyy", "dd.MM.yyyy", "dd-MM-yyyy" };

        private readonly string nameKey;
        private readonly Func<T, string> name;
        private readonly Func<string, List<T>> deserialize;
        private readonly Func<List<T>, string> serialize;
        private readonly Action<Record<T>> stamp;

        /// <param name="nameKey">the query value of the name filter (partnerName, goodName)</param>
        /// <param name="stamp">writes the record's own data (id, uploader) into its item</param>
        protected RecordsController(Store store, string nameKey, Func<T, string> name, Func<string, List<T>> deserialize,
            Func<List<T>, string> serialize, Action<Record<T>> stamp) : base(store)
        {
            this.nameKey = nameKey;
            this.name = name;
            this.deserialize = deserialize;
            this.serialize = serialize;
            this.stamp = stamp;
        }

        protected Records<T> Records => this.store.Of<Records<T>>();

        [HttpPost("xml")]
        public async Task<IActionResult> AddXml()
        {
            string xml = await new StreamReader(this.Request.Body).ReadToEndAsync();
            lock (this.store)
            {
                var company = this.Caller();
                return company == null ? NoMember() : Ok(this.Add(company, Store.Credentials(this.Request).Email, this.deserialize(xml)));
            }
        }

        [HttpGet("delete")]
        public IActionResult DeleteById(int? id)
        {
            return this.Delete(this.Query, r => r.Id == id);
        }

        [HttpDelete("Delete[controller]")]
        public IActionResult DeleteByIds([FromBody] List<int> ids)
        {
            return this.Delete(this.Query, r => ids.Contains(r.Id));
        }

        [HttpDelete("DeleteExceptChecked")]
        public IActionResult DeleteExcept([FromBody] JObject data)
        {
            return this.Delete(Values(data), this.AllBut(data));
        }

        [HttpGet("imported[controller]ForFilter")]
        public IActionResult Imported()
        {
            return this.Download(this.Query, r => true);
        }

        /// <summary>
        /// A page (pageIndex counted from 0, pageSize records) of the records that match the filter, ordered by the
        /// item's property that orderBy names (upload order when there is none), as JSON with each record's Id.
        /// </summary>
        [HttpGet("[controller]WithFilter")]
        public IActionResult Light(int pageIndex = 0, int pageSize = 20, string orderBy = null)
        {
            lock (this.store)
            {
                var company = this.Caller();
                if (company == null)
                {
                    return NoMember();
                }
                var property = orderBy == null ? null : typeof(T).GetProperty(orderBy, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                var found = this.Find(company, r => this.Matches(r, this.Query));
                if (property != null)
                {
                    found = found.OrderBy(r => property.GetValue(r.Item)?.ToString(), StringComparer.CurrentCultureIgnoreCase);
                }
                return Ok(AsLight(found.Skip(pageIndex * pageSize).Take(pageSize)));
            }
        }

        [HttpPost("Download[controller]")]
        public IActionResult DownloadByIds([FromBody] List<int> ids)
        {
            return this.Download(this.Query, r => ids.Contains(r.Id));
        }

        [HttpPost("Download[controller]ExceptChecked")]
        public IActionResult DownloadExcept([FromBody] JObject data)
        {
            return this.Download(Values(data), this.AllBut(data));
        }

        /// <summary>
        /// Stores the items for the company, uploaded by email now; gives their new ids.
        /// </summary>
        protected List<int> Add(StoredCompany company, string email, IEnumerable<T> items)
        {
            var added = items.Select(item => new Record<T> { Id = ++this.Records.LastId, CompanyId = company.Id, UploadDate = DateTime.Now, UploadedBy = email, Item = item }).ToList();
            added.ForEach(this.stamp);
            this.Records.All.AddRange(added);
            return added.Select(r => r.Id).ToList();
        }

        protected IEnumerable<Record<T>> Find(StoredCompany company, Func<Record<T>, bool> match)
        {
            return this.Records.All.Where(r => r.CompanyId == company.Id && match(r));
        }

        protected static JArray AsLight(IEnumerable<Record<T>> records)
        {
            return new JArray(records.Select(r =>
            {
                var light = JObject.FromObject(r.Item);
                light["Id"] = r.Id;
                light["UploadDate"] = r.UploadDate;
                return light;
            }));
        }

        /// <summary>
        /// The filter of the lists: upload date within fromDate / toDate (dd/MM/yyyy), the name filter, and the
        /// uploaders that employees lists (comma separated).
        /// </summary>
        protected virtual bool Matches(Record<T> record, Func<string, string> value)
        {
            var from = Date(value("fromDate"));
            var to = Date(value("toDate"));
            string[] employees = value("employees")?.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return (from == null || record.UploadDate.Date >= from) && (to == null || record.UploadDate.Date <= to)
                && Contains(this.name(record.Item), value(this.nameKey))
                && (employees == null || employees.Length == 0 || employees.Contains(record.UploadedBy, StringComparer.OrdinalIgnoreCase));
        }

        protected static bool Contains(string text, string part)
        {
            return string.IsNullOrEmpty(part) || (text ?? "").Contains(part, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// The values of a JSON body ("except checked": email, companyId, ids and the list filter's values).
        /// </summary>
        protected static Func<string, string> Values(JObject data)
        {
            return name => data.GetValue(name, StringComparison.OrdinalIgnoreCase)?.ToString();
        }

        /// <summary>
        /// The caller's company's records that match, as JSON.
        /// </summary>
        protected IActionResult List(Func<Record<T>, bool> match)
        {
            lock (this.store)
            {
                var company = this.Caller();
                return company == null ? NoMember() : Ok(AsLight(this.Find(company, match)));
            }
        }

        protected IActionResult Download(Func<string, string> value, Func<Record<T>, bool> match)
        {
            lock (this.store)
            {
                var company = this.Caller(value);
                return company == null ? NoMember() : this.Xml(this.serialize(this.Find(company, match).Select(r => r.Item).ToList()));
            }
        }

        private IActionResult Delete(Func<string, string> value, Func<Record<T>, bool> match)
        {
            lock (this.store)
            {
                var company = this.Caller(value);
                if (company == null)
                {
                    return NoMember();
                }
                int deleted = this.Records.All.RemoveAll(r => r.CompanyId == company.Id && match(r));
                return deleted == 0 ? NotFound() : Ok(deleted);
            }
        }

        /// <summary>
        /// "Except checked": the records that match the body's filter, but for its ids.
        /// </summary>
        private Func<Record<T>, bool> AllBut(JObject data)
        {
            var ids = data.GetValue("ids", StringComparison.OrdinalIgnoreCase)?.ToObject<List<int>>() ?? new List<int>();
            return r => this.Matches(r, Values(data)) && !ids.Contains(r.Id);
        }

        private static DateTime? Date(string text)
        {
            return DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
        }
    }
}

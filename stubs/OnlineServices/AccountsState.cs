// Part of the online-services stand-in: the TransferFiles API's charts of accounts, one per company,
// changed by api/accounts, api/v2/accounts and the hubs/accounts hub.
using System.Collections.Generic;
using System.Linq;
using Telbebex.TransferFiles.Tools.Models.Documents;

namespace Telbebex.OnlineServices
{
    public class AccountsState
    {
        private readonly Dictionary<int, List<AccountDTO>> charts = new Dictionary<int, List<AccountDTO>>();

        /// <summary>
        /// The company's accounts in leva (isEuro false) or in euro.
        /// </summary>
        public List<AccountDTO> Chart(int companyId, bool isEuro)
        {
            return this.All(companyId).Where(a => a.IsEuro == isEuro).ToList();
        }

        /// <summary>
        /// Adds the accounts; one with the number (and currency) of a stored account takes its place.
        /// </summary>
        public void Add(int companyId, IEnumerable<AccountDTO> accounts)
        {
            foreach (var account in accounts)
            {
                this.Delete(companyId, account.Number, account.IsEuro);
                this.All(companyId).Add(account);
            }
        }

        /// <summary>
        /// Puts the accounts in place of the chart (in leva or in euro) that they belong to.
        /// </summary>
        public void Replace(int companyId, List<AccountDTO> accounts)
        {
            this.All(companyId).RemoveAll(a => accounts.Any(n => n.IsEuro == a.IsEuro));
            this.Add(companyId, accounts);
        }

        public bool Delete(int companyId, string number, bool isEuro)
        {
            return this.All(companyId).RemoveAll(a => a.Number == number && a.IsEuro == isEuro) > 0;
        }

        private List<AccountDTO> All(int companyId)
        {
            if (!this.charts.TryGetValue(companyId, out var chart))
            {
                this.charts[companyId] = chart = new List<AccountDTO>();
            }
            return chart;
        }
    }
}

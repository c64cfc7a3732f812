// Part of the online-services stand-in: the TransferFiles API's accounts hub (hubs/accounts), which changes
// the same charts of accounts as api/accounts.
using System.Collections.Generic;
using Microsoft.AspNetCore.SignalR;
using Telbebex.TransferFiles.Tools.Models.Documents;

namespace Telbebex.OnlineServices
{
    public class AccountsHub : Hub
    {
        private readonly Store store;

        public AccountsHub(Store store)
        {
            this.store = store;
        }

        public void AddAccounts(int companyId, List<AccountDTO> accounts)
        {
            lock (this.store)
            {
                this.Of(companyId).Add(companyId, accounts);
            }
        }

        public void DeleteAccount(int companyId, string accountNumber, bool isEuro)
        {
            lock (this.store)
            {
                this.Of(companyId).Delete(companyId, accountNumber, isEuro);
            }
        }

        private AccountsState Of(int companyId)
        {
            return this.store.Company(companyId) != null ? this.store.Of<AccountsState>() : throw new HubException("Company not found");
        }
    }
}

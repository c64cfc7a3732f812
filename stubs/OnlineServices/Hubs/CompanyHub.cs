// Part of the online-services stand-in: the Bundle API's company hub (companyhub), acting on the shared companies.
using System;
using Microsoft.AspNetCore.SignalR;
using Telbebex.TransferFiles.Tools.Models.Companies;

namespace Telbebex.OnlineServices.Hubs
{
    public class CompanyHub : Hub
    {
        private readonly Store store;

        public CompanyHub(Store store)
        {
            this.store = store;
        }

        public void AddCompany(string username, CompanyDTO company)
        {
            lock (this.store)
            {
                if (this.store.User(username) == null || string.IsNullOrEmpty(company?.Bulstat))
                {
                    throw new HubException("Unknown user or company without EIK");
                }
                if (this.store.Company(company.Bulstat) != null)
                {
                    throw new HubException("Company already exists");
                }
                var added = this.store.AddCompany(company.Bulstat, company.Name ?? "", username);
                added.ContactName = company.ContactName;
                added.Address = company.Address;
                added.Country = company.Country;
                added.VatNumber = company.VatNumber;
            }
        }

        public void DeleteCompany(string username, string bulstat, string name)
        {
            lock (this.store)
            {
                var company = this.store.Company(bulstat);
                if (company == null || !string.Equals(company.Owner, username, StringComparison.OrdinalIgnoreCase))
                {
                    throw new HubException("Company not found for this owner");
                }
                this.store.Companies.Remove(company);
            }
        }
    }
}

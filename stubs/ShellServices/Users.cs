// Stands in for the product's sign-in: the operating system's user is signed in.
namespace Telbebex.InvoicePro.Core.Shell.Services
{
    using System;
    using Telbebex.Framework.Core.Interfaces.Model;
    using Telbebex.Framework.Core.Interfaces.Services;

    /// <summary>
    /// Signs in the program's user.
    /// </summary>
    public class UsersService : IUsersServiceBase
    {
        public IUser ActiveUser { get; private set; }

        public void Login()
        {
            this.ActiveUser = new User(Environment.UserName);
        }

        private class User : IUser
        {
            public User(string name)
            {
                this.Name = name;
            }

            public string Name { get; private set; }
        }
    }
}

/*
 * Runs a console demonstration of the data layer. It takes the connection string from the first
 * argument, or else a built-in one, then builds an Autofac container from DataModule and resolves
 * the users and sales DAOs from it. It prints a login result, the first ten users with their total
 * count, a month's dashboard totals per product and the reorder items grouped by supplier. The
 * container is disposed when the demonstration ends.
 */
using System;
using System.Linq;
using Autofac;
using AlvoFen.Common;
using AlvoFen.Common.Paging;
using AlvoFen.Data;
using AlvoFen.Data.Contract;

namespace AlvoFen.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Configurations.ConnectionString = args.Length > 0 ? args[0] : "Server=127.0.0.1,1433;Database=alvofen;User ID=alvofen;Password=alvofen";
            var builder = new ContainerBuilder();
            builder.RegisterModule<DataModule>();
            using (var container = builder.Build())
            {
                var users = container.Resolve<AbstractUsersDao>();
                var sales = container.Resolve<AbstractSalesDao>();
                var login = users.UsersLogin("maria", "Maria#2", "DEMO");
                // Item is null when a login fails, as with a 401, so the Id then prints empty
                // instead of throwing.
                Console.WriteLine($"Login: {login.Code} {login.Message}, Id {login.Item?.Id}");
                var page = users.UserAll(new PageParam { Offset = 0, Limit = 10 }, null);
                Console.WriteLine($"Users ({page.TotalRecords}): {string.Join(", ", page.Values.Select(x => x.UserName))}");
                var dashboard = sales.GetDashboardData("DEMO", "2026-12-01", "2026-12-31").Item;
                Console.WriteLine($"Sold {dashboard.TotalSales}: {string.Join(", ", dashboard.Products.Select(x => x.ProductName + " " + x.Amount))}");
                foreach (var supplier in sales.GetReorderItems("DEMO").Values)
                {
                    Console.WriteLine($"Reorder from {supplier.suppname}: {string.Join(", ", supplier.abstractReorders.Select(x => x.description))}");
                }
            }
        }
    }
}

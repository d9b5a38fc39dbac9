/*
 * Logs in from the command line, then looks up the user's company and prints one page of its
 * orders, filtered by role and optional search terms. Exit code 2 means too few arguments, 1 means
 * a failed login or no company, and 0 means success.
 */
using System;
using System.Linq;
using Common;

namespace Example
{
    /// <summary>
    /// Logs in, then prints the user's company and one page of its orders as buyer (买家) or seller (卖家).
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: USERNAME PASSWORD ROLE [ORDERNO] [PRODUCTNAME] [PAGE] [PAGESIZE]");
                return 2;
            }
            var repository = new Repository();
            var user = repository.GetUser(args[0], args[1]);
            if (user == null)
            {
                // GetUser gives null both for an unknown name and for a wrong password, so a
                // second lookup by name alone tells the two cases apart.
                Console.WriteLine(repository.GetUserByUserName(args[0]) == null ? $"no such user: {args[0]}" : $"wrong password for {args[0]}");
                return 1;
            }
            Console.WriteLine($"user {user.Id} {user.userName}");

            var company = repository.GetUserCompanyBase(user.Id);
            if (company == null)
            {
                Console.WriteLine($"no company for user {user.Id}");
                return 1;
            }
            Console.WriteLine($"company {company.companyid} StoreIfStore={company.StoreIfStore} BuyIfStore={company.BuyIfStore}");

            // Missing optional arguments fall back to page 1, ten per page and null search terms;
            // a page or page size that is not an integer makes int.Parse throw.
            var page = repository.GetOrders(args.Length > 5 ? int.Parse(args[5]) : 1, args.Length > 6 ? int.Parse(args[6]) : 10,
                args.ElementAtOrDefault(3), args.ElementAtOrDefault(4), args[2], company.companyid);
            Console.WriteLine($"total {page.TotalCount}");
            foreach (var o in page.Orders)
            {
                Console.WriteLine(string.Join("\t", o.OrderNo, o.productName, o.GenericName, o.proBrandName, o.ProductVersion, o.productModel,
                    o.InformationNum, o.Price, o.No, o.Carriage, o.Money, o.PayTypeName, o.OrderStatusText, o.EnterprisesCompany,
                    o.RegisteredPerson, o.SellerEntName, o.AddTime, o.PayTime, o.FHDate, o.SignForTime));
            }
            return 0;
        }
    }
}

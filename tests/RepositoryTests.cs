/*
 * Checks Repository's user, company and order queries against the database named by the
 * ConnectionString_drug entry. Each fact first truncates and reseeds the tables it reads, so its
 * expectations rest only on rows it wrote itself. SeedOrders builds four orders whose fields vary
 * with their index, and the order facts trace role, paging, substring search and field mapping
 * through them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Common;
using Model;
using Npgsql;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs Repository against the database that App.config names; each test writes its own rows first.
    /// </summary>
    public class RepositoryTests
    {
        /// <summary>
        /// This fixed base date is the origin of every seeded time, so asserts can rebuild expected
        /// times as offsets from it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 1);

        private readonly Repository repository = new Repository();

        /// <summary>
        /// Runs one statement on its own connection. The values bind in order to $1, $2 and so on,
        /// and a null is sent as DBNull.Value, so the missing FHDate and SignForTime values of
        /// SeedOrders are stored as SQL NULL.
        /// </summary>
        private static void Execute(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString_drug"].ConnectionString))
            {
                connection.Open();
                var command = new NpgsqlCommand(sql, connection);
                foreach (var value in values)
                {
                    command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
                }
                command.ExecuteNonQuery();
            }
        }

        private static void SeedUsers()
        {
            Execute("TRUNCATE Users");
            // Carol's password differs from alice's, so a fact can try one user's correct password
            // against another user.
            Execute("INSERT INTO Users (Id, userName, password) VALUES ($1, $2, $3), ($4, $5, $6)", 1, "alice", "secret", 2, "carol", "hidden");
        }

        /// <summary>
        /// Company 1 buys A001 to A003 from company 2 and sells B004 to it; Status, No and the days rise
        /// with each order; A001 is not shipped, A002 not signed for.
        /// </summary>
        private static void SeedOrders()
        {
            Execute("TRUNCATE V_OrderDetail, Product");
            Execute("INSERT INTO Product (productId, GenericName, proBrandName, ProductVersion, productModel, InformationNum, EnterprisesCompany, RegisteredPerson) VALUES ($1, $2, $3, $4, $5, $6, $7, $8)",
                7, "Gauze", "Brand", "Gauze 10", "10x10", "REG-1", "Maker Co", "Holder Co");
            string[] orderNos = { "A001", "A002", "A003", "B004" };
            string[] productNames = { "Glove", "Mask", "Glove box", "Syringe" };
            for (int i = 0; i < 4; i++)
            {
                // For i from 0 to 3: No and Status are i + 1. Company 1 is the buyer
                // (demandsEntId) of the first three orders and the seller (offerEntId) of B004.
                // orderTime is Day + i, and addTime is an hour later. FHDate is Day + i + 1 except
                // for A001, and SignForTime is Day + i + 2 except for A001 and A002.
                Execute("INSERT INTO V_OrderDetail (OrderNo, productId, productName, Price, No, Carriage, PayTypeName, Status, demandsEntId, offerEntId, offerEntName, orderTime, addTime, FHDate, SignForTime) VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15)",
                    orderNos[i], 7, productNames[i], 12.5m, i + 1, 5m, "Transfer", i + 1, i < 3 ? 1 : 2, i < 3 ? 2 : 1, "Seller Co",
                    Day.AddDays(i), Day.AddDays(i).AddHours(1), i < 1 ? null : Day.AddDays(i + 1), i < 2 ? null : Day.AddDays(i + 2));
            }
        }

        private static string[] OrderNos((List<OrderDetailModel> Orders, int TotalCount) page)
        {
            return page.Orders.Select(o => o.OrderNo).ToArray();
        }

        [Fact]
        public void GetUser_GivesTheUserForTheRightPasswordOnly()
        {
            SeedUsers();
            var user = repository.GetUser("carol", "hidden");
            Assert.Equal((2, "carol", "hidden"), (user.Id, user.userName, user.password));
            // "secret" is alice's password, so a correct password that belongs to another user
            // still gives null.
            Assert.Null(repository.GetUser("carol", "secret"));
        }

        [Fact]
        public void GetUserByUserName_GivesTheNamedUserOrNull()
        {
            SeedUsers();
            var user = repository.GetUserByUserName("carol");
            Assert.Equal((2, "carol", "hidden"), (user.Id, user.userName, user.password));
            Assert.Null(repository.GetUserByUserName("bob"));
        }

        [Fact]
        public void GetUserCompanyBase_GivesTheUsersCompanyOrNull()
        {
            Execute("TRUNCATE CompanyBase");
            Execute("INSERT INTO CompanyBase (Id, UserId, StoreIfStore, BuyIfStore) VALUES ($1, $2, $3, $4), ($5, $6, $7, $8)", 5, 1, true, false, 6, 2, false, true);
            // companyid comes from CompanyBase.Id, not from UserId: user 2's row has Id 6, and
            // user 3 has no row at all.
            var company = repository.GetUserCompanyBase(2);
            Assert.Equal((6, false, true), (company.companyid, company.StoreIfStore, company.BuyIfStore));
            Assert.Null(repository.GetUserCompanyBase(3));
        }

        [Fact]
        public void GetOrders_GivesWhatTheCompanyBoughtOrSoldNewestFirst()
        {
            SeedOrders();
            // 买家 selects orders where the company is the buyer and 卖家 those where it is the
            // seller, with the newest orderTime first.
            var bought = repository.GetOrders(1, 10, null, null, "买家", 1);
            Assert.Equal(new[] { "A003", "A002", "A001" }, OrderNos(bought));
            Assert.Equal(3, bought.TotalCount);
            var sold = repository.GetOrders(1, 10, null, null, "卖家", 1);
            Assert.Equal(new[] { "B004" }, OrderNos(sold));
            Assert.Equal(1, sold.TotalCount);
        }

        [Fact]
        public void GetOrders_GivesOnePageButCountsEveryMatch()
        {
            SeedOrders();
            // Page 2 with a size of 2 skips A003 and A002, leaving only A001, while TotalCount
            // still counts all three matches.
            var page = repository.GetOrders(2, 2, null, null, "买家", 1);
            Assert.Equal(new[] { "A001" }, OrderNos(page));
            Assert.Equal(3, page.TotalCount);
        }

        [Fact]
        public void GetOrders_MatchesAnyPartOfOrderNoAndProductName()
        {
            SeedOrders();
            Assert.Equal(new[] { "A002" }, OrderNos(repository.GetOrders(1, 10, "002", null, "买家", 1)));
            // "love" occurs inside "Glove" and "Glove box" but not "Mask", so only A001 and A003
            // match.
            var gloves = repository.GetOrders(1, 10, null, "love", "买家", 1);
            Assert.Equal(new[] { "A003", "A001" }, OrderNos(gloves));
            Assert.Equal(2, gloves.TotalCount);
            // Empty strings, like null, apply no filter.
            Assert.Equal(3, repository.GetOrders(1, 10, "", "", "买家", 1).TotalCount);
        }

        [Fact]
        public void GetOrders_FillsEachLineFromTheOrderAndItsProduct()
        {
            SeedOrders();
            var orders = repository.GetOrders(1, 10, null, null, "买家", 1).Orders
                .Concat(repository.GetOrders(1, 10, null, null, "卖家", 1).Orders).ToList();
            // Bought orders come first, newest first, then B004; statuses 3, 2, 1 and 4 map to
            // these texts.
            Assert.Equal(new[] { "已签收", "已发货", "待发货", "已完成" }, orders.Select(o => o.OrderStatusText));
            var signed = orders[0];
            // Money is Price × No + Carriage: 12.5 × 3 + 5 = 42.5.
            Assert.Equal((12.5m, 3, 5m, 42.5m), (signed.Price, signed.No, signed.Carriage, signed.Money));
            // AddTime is read from orderTime and PayTime from addTime: A003's orderTime is Day +
            // 2, and its addTime is one hour later.
            Assert.Equal((Day.AddDays(2), Day.AddDays(2).AddHours(1)), (signed.AddTime, signed.PayTime));
            Assert.Equal((Day.AddDays(3), Day.AddDays(4)), (signed.FHDate, signed.SignForTime));
            Assert.Equal(("Glove box", "Transfer", "Seller Co"), (signed.productName, signed.PayTypeName, signed.SellerEntName));
            Assert.Equal(("Gauze", "Brand", "Gauze 10", "10x10", "REG-1"), (signed.GenericName, signed.proBrandName, signed.ProductVersion, signed.productModel, signed.InformationNum));
            Assert.Equal(("Maker Co", "Holder Co"), (signed.EnterprisesCompany, signed.RegisteredPerson));
            // A002 has a ship date but no sign-for time, and A001 has neither, so unset times come
            // back as null.
            Assert.Equal((Day.AddDays(2), null), (orders[1].FHDate, orders[1].SignForTime));
            Assert.Equal((null, null), (orders[2].FHDate, orders[2].SignForTime));
        }
    }
}

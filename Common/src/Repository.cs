/*
 * Reads user accounts, a company's settings and paged order details from two SQL Server databases
 * through ADO.NET. Each method opens its own connection, runs one parameterized command and maps
 * the rows it reads into Model types. The user lookups go to the user database, while the company
 * and order queries go to the drug database. The two connection strings are the only state the
 * instance keeps between calls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using Model;

namespace Common
{
    /// <summary>
    /// Every method wraps its connection in a using block, so the connection is disposed when the
    /// method returns or throws.
    /// </summary>
    public class Repository
    {
        /// <summary>
        /// Both strings are read when the instance is constructed. If a named entry is absent from
        /// the configuration, the indexer yields null and construction fails with a
        /// NullReferenceException.
        /// </summary>
        private string ConnectionString_drug = ConfigurationManager.ConnectionStrings["ConnectionString_drug"].ConnectionString;
        private string ConnectionString_User = ConfigurationManager.ConnectionStrings["ConnectionString_User"].ConnectionString;

        /// <summary>
        /// Returns the first Users row whose userName and password both equal the arguments, or
        /// null when no row matches. The database does the comparison, so case sensitivity follows
        /// the column collation. The int and string casts throw if Id, Username or Password is NULL
        /// in that row.
        /// </summary>
        public User GetUser(string username, string password)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString_User))
	        {
                SqlCommand command = new SqlCommand(
                "SELECT * FROM Users WHERE userName = @Username AND password = @Password", connection);
            command.Parameters.AddWithValue("@Username", username);
            command.Parameters.AddWithValue("@Password", password);

            connection.Open();
            SqlDataReader reader = command.ExecuteReader();

            if (reader.Read())
            {
                // 查询成功，创建User对象
               return new User
                {
                    Id = (int)reader["Id"],
                    userName = (string)reader["Username"],
                    password = (string)reader["Password"]
                };
            }
            else
            {
                return null;
            }
            }
       
        }

        /// <summary>
        /// Works like GetUser but matches on the name alone. If several rows share the name, only
        /// the first row the server returns is mapped, and its stored password is copied into the
        /// result.
        /// </summary>
        public User GetUserByUserName(string username)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString_User))
            {
                SqlCommand command = new SqlCommand(
                "SELECT * FROM Users WHERE userName = @Username", connection);
                command.Parameters.AddWithValue("@Username", username);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                if (reader.Read())
                {
                    // 查询成功，创建User对象
                    return new User
                    {
                        Id = (int)reader["Id"],
                        userName = (string)reader["Username"],
                        password = (string)reader["password"],
                    };
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Looks up the CompanyBase row for the given user and returns a partly filled
        /// OrderDetailModel. Only companyid (taken from the row's Id) and the two flags are set,
        /// and every other property keeps its default. It returns null when the user has no row,
        /// and a NULL in either flag column makes the bool cast throw.
        /// </summary>
        public OrderDetailModel GetUserCompanyBase(int userid) 
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString_drug))
            {
                SqlCommand command = new SqlCommand(
                "select * from CompanyBase where UserId=@UserId", connection);
                command.Parameters.AddWithValue("@UserId", userid);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                if (reader.Read())
                {
                    // 查询成功，创建OrderDetailModel对象
                    return new OrderDetailModel
                    {
                        companyid = (int)reader["Id"],
                        StoreIfStore = (bool)reader["StoreIfStore"],
                        BuyIfStore = (bool)reader["BuyIfStore"],
                    };
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns one page of order details for a company, plus the number of matching orders
        /// across all pages. pageIndex is 1-based: with pageIndex 3 and pageSize 20 the offset is
        /// (3 - 1) * 20 = 40, so rows 41 to 60 come back in newest-first order. SQL Server rejects
        /// a pageIndex below 1 because it gives a negative OFFSET, and it rejects a pageSize of 0
        /// or less in FETCH NEXT.
        /// </summary>
        public (List<OrderDetailModel> Orders, int TotalCount) GetOrders(
    int pageIndex, int pageSize, string orderNo, string productName,string role,int companyid)
        {
            List<OrderDetailModel> orders = new List<OrderDetailModel>();
            int totalCount = 0;

            using (SqlConnection connection = new SqlConnection(ConnectionString_drug))
            {
                // One command carries two statements that share the same parameters. The first is
                // the paged select; the second is a COUNT over the same joins and filters without
                // paging, so TotalCount can exceed the rows returned. Money is computed in SQL, so
                // Price 12.50, No 4 and Carriage 5 give 55.00. The role must equal one of the two
                // literals exactly: the first compares companyid with demandsEntId, the second
                // compares it with offerEntId, and any other role matches no rows.
                SqlCommand command = new SqlCommand(@"
    SELECT 
        OrderNo,
        a.productName,
        GenericName,
        proBrandName,
        ProductVersion,
        b.productModel,
        InformationNum,
        a.Price,
        a.No,
        Carriage,
        (a.Price * a.No + Carriage) AS Money,
        PayTypeName,
        CASE a.Status 
            WHEN 1 THEN '待发货' 
            WHEN 2 THEN '已发货' 
            WHEN 3 THEN '已签收' 
            WHEN 4 THEN '已完成' 
        END AS OrderStatusText,
        b.EnterprisesCompany,
        b.RegisteredPerson,
        a.offerEntName AS SellerEntName,
        a.orderTime AS AddTime,
        a.addTime AS PayTime,
        FHDate,
        SignForTime 
    FROM 
        V_OrderDetail a
    LEFT JOIN 
        Product b ON a.productId = b.productId
    WHERE 
        (@OrderNo IS NULL OR a.OrderNo LIKE '%' + @OrderNo + '%')
        AND (@ProductName IS NULL OR a.ProductName LIKE '%' + @ProductName + '%')
        AND (
            (@role = '买家' AND a.demandsEntId = @companyid) 
            OR (@role = '卖家' AND a.offerEntId = @companyid)
        )
    ORDER BY 
        a.OrderTime DESC
    OFFSET @Offset ROWS
    FETCH NEXT @PageSize ROWS ONLY;

    SELECT 
        COUNT(1) 
    FROM 
        V_OrderDetail a
    LEFT JOIN 
        Product b ON a.productId = b.productId
    WHERE 
        (@OrderNo IS NULL OR a.OrderNo LIKE '%' + @OrderNo + '%')
        AND (@ProductName IS NULL OR a.ProductName LIKE '%' + @ProductName + '%')
        AND (
            (@role = '买家' AND a.demandsEntId = @companyid) 
            OR (@role = '卖家' AND a.offerEntId = @companyid)
        )
", connection);

                command.Parameters.AddWithValue("@Offset", (pageIndex - 1) * pageSize);
                command.Parameters.AddWithValue("@PageSize", pageSize);

                // 处理可选参数并设置为DBNull.Value如果它们为空
                command.Parameters.AddWithValue("@OrderNo", !string.IsNullOrEmpty(orderNo) ? orderNo : (object)DBNull.Value);
                // An empty or null filter is sent as DBNull, so its IS NULL test turns that filter
                // off. A non-empty filter is wrapped in % on both sides and matches as a
                // substring, and any % or _ inside it also acts as a wildcard.
                command.Parameters.AddWithValue("@ProductName", !string.IsNullOrEmpty(productName) ? productName : (object)DBNull.Value);
                command.Parameters.AddWithValue("@companyid", companyid);
                command.Parameters.Add(new SqlParameter("@role", role));

                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each column is checked for DBNull before it is converted. Text falls
                        // back to an empty string, numbers to 0 and dates to null, so a Status
                        // outside 1 to 4 gives a NULL from the CASE and shows up as an empty
                        // OrderStatusText.
                        var orderDetail = new OrderDetailModel
                        {
                            OrderNo = reader["OrderNo"] != DBNull.Value ? reader["OrderNo"].ToString() : string.Empty,
                            productName = reader["productName"] != DBNull.Value ? reader["productName"].ToString() : string.Empty,
                            GenericName = reader["GenericName"] != DBNull.Value ? reader["GenericName"].ToString() : string.Empty,
                            AddTime = reader["AddTime"] != DBNull.Value ? Convert.ToDateTime(reader["AddTime"]) : (DateTime?)null,
                            PayTime = reader["PayTime"] != DBNull.Value ? Convert.ToDateTime(reader["PayTime"]) : (DateTime?)null,
                            Money = reader["Money"] != DBNull.Value ? Convert.ToDecimal(reader["Money"]) : 0,
                            Price = reader["Price"] != DBNull.Value ? Convert.ToDecimal(reader["Price"]) : 0,
                            Carriage = reader["Carriage"] != DBNull.Value ? Convert.ToDecimal(reader["Carriage"]) : 0,
                            No = reader["No"] != DBNull.Value ? Convert.ToInt32(reader["No"]) : 0,
                            proBrandName = reader["proBrandName"] != DBNull.Value ? reader["proBrandName"].ToString() : string.Empty,
                            ProductVersion = reader["ProductVersion"] != DBNull.Value ? reader["ProductVersion"].ToString() : string.Empty,
                            productModel = reader["productModel"] != DBNull.Value ? reader["productModel"].ToString() : string.Empty,
                            InformationNum = reader["InformationNum"] != DBNull.Value ? reader["InformationNum"].ToString() : string.Empty,
                            PayTypeName = reader["PayTypeName"] != DBNull.Value ? reader["PayTypeName"].ToString() : string.Empty,
                            OrderStatusText = reader["OrderStatusText"] != DBNull.Value ? reader["OrderStatusText"].ToString() : string.Empty,
                            FHDate = reader["FHDate"] != DBNull.Value ? Convert.ToDateTime(reader["FHDate"]) : (DateTime?)null,
                            SignForTime = reader["SignForTime"] != DBNull.Value ? Convert.ToDateTime(reader["SignForTime"]) : (DateTime?)null,
                            EnterprisesCompany = reader["EnterprisesCompany"] != DBNull.Value ? reader["EnterprisesCompany"].ToString() : string.Empty,
                            RegisteredPerson = reader["RegisteredPerson"] != DBNull.Value ? reader["RegisteredPerson"].ToString() : string.Empty,
                            SellerEntName = reader["SellerEntName"] != DBNull.Value ? reader["SellerEntName"].ToString() : string.Empty
                        };

                        orders.Add(orderDetail);
                    }

                    // NextResult moves the reader to the COUNT statement's single row. totalCount
                    // stays 0 only if that result yields no row.
                    if (reader.NextResult() && reader.Read())
                    {
                        totalCount = Convert.ToInt32(reader[0]);
                    }
                }
            }

            // When nothing matches, the method returns an empty list and 0, not null.
            return (orders, totalCount);
        }



    }
}

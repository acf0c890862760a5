/*
 * Reads sales figures for one company at a time. Every public read first calls
 * GetConnectionString, which looks up that company's connection string in the main database named
 * by Configurations.ConnectionString, and then runs a stored procedure on the company's own
 * database. A null or blank lookup skips the query: the SuccessResult reads come back with Code
 * 400 and a message, and the list reads come back with zero records. The procedures return several
 * result sets, which must be read in the order they are produced.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using AlvoFen.Common;
using AlvoFen.Common.Paging;
using AlvoFen.Data.Contract;
using AlvoFen.Entities.Contract;
using AlvoFen.Entities.V1;

namespace AlvoFen.Data.V1
{
    public class SalesDao : AbstractSalesDao
    {
        public override SuccessResult<AbstractDashboard> GetDashboardData(string CompanyCode, string StartDate, string EndDate)
        {
            SuccessResult<AbstractDashboard> abstractDashboard = new SuccessResult<AbstractDashboard>();

            string ConnectionString = GetConnectionString(CompanyCode);
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                List<Product> lstProduct = new List<Product>();
                DynamicParameters parameters = new DynamicParameters();
                // Dates travel as strings, so their format is whatever the procedure parses;
                // nothing is validated here.
                parameters.Add("@StartDate", StartDate, DbType.String, ParameterDirection.Input);
                parameters.Add("@EndDate", EndDate, DbType.String, ParameterDirection.Input);

                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    var result = connection.QueryMultiple(SQLConfig.GetDashboardData, parameters, commandType: CommandType.StoredProcedure);
                    // The first result set is a status row mapped onto a new SuccessResult, which
                    // replaces the object made above. The second set holds the single dashboard
                    // and the third its product rows, and QueryMultiple must be read in that
                    // order.
                    abstractDashboard = result.Read<SuccessResult<AbstractDashboard>>().SingleOrDefault();
                    abstractDashboard.Item = result.Read<Dashboard>().SingleOrDefault();
                    lstProduct.AddRange(result.Read<Product>());
                    abstractDashboard.Item.Products = lstProduct;
                }
            }
            else
            {
                abstractDashboard.Code = 400;
                abstractDashboard.Message = "company not found!";
            }
            return abstractDashboard;
        }
        public override SuccessResult<AbstractSales> GetSalesData(string CompanyCode, string StartDate, string EndDate)
        {
            SuccessResult<AbstractSales> abstractSales = new SuccessResult<AbstractSales>();

            string ConnectionString = GetConnectionString(CompanyCode);
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                DynamicParameters parameters = new DynamicParameters();
                parameters.Add("@StartDate", StartDate, DbType.String, ParameterDirection.Input);
                parameters.Add("@EndDate", EndDate, DbType.String, ParameterDirection.Input);

                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    var result = connection.QueryMultiple(SQLConfig.GetSalesData, parameters, commandType: CommandType.StoredProcedure);

                    // Same layout as the dashboard read: the status row comes first, then one
                    // sales row.
                    abstractSales = result.Read<SuccessResult<AbstractSales>>().SingleOrDefault();
                    abstractSales.Item = result.Read<Sales>().SingleOrDefault();
                }
            }
            else
            {
                abstractSales.Code = 400;
                abstractSales.Message = "company not found!";
            }
            return abstractSales;
        }
        public override PagedList<AbstractReorderItemsList> GetReorderItems(string CompanyCode)
        {
            // lstReorder only holds the item rows while they are grouped; it is never returned.
            PagedList<AbstractReorderItemsList> abstractReorder = new PagedList<AbstractReorderItemsList>();
            PagedList<AbstractReorderItems> lstReorder = new PagedList<AbstractReorderItems>();

            string ConnectionString = GetConnectionString(CompanyCode);
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                DynamicParameters parameters = new DynamicParameters();

                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    var result = connection.QueryMultiple(SQLConfig.GetReorderItems, parameters, commandType: CommandType.StoredProcedure);

                    // The first result set is the supplier list; the second is every reorder item
                    // across those suppliers.
                    abstractReorder.Values.AddRange(result.Read<AbstractReorderItemsList>());
                    lstReorder.Values.AddRange(result.Read<ReorderItems>());

                    // Each supplier gets the items whose suppcode equals its own, in server order.
                    // For suppliers A and B with items (A,x), (B,y), (A,z), A receives [x, z] and
                    // B receives [y]. Items that match no supplier are dropped.
                    foreach (var supplier in abstractReorder.Values)
                    {
                        supplier.abstractReorders = lstReorder.Values.Where(x => x.suppcode == supplier.suppcode).ToList();
                    }
                }
            }
            else
            {
                abstractReorder.TotalRecords = 0;
            }
            return abstractReorder;
        }
        public override PagedList<AbstractVoidAndHold> GetVoidItems(string CompanyCode, string StartDate, string EndDate)
        {
            PagedList<AbstractVoidAndHold> abstractVoidAndHold = new PagedList<AbstractVoidAndHold>();

            string ConnectionString = GetConnectionString(CompanyCode);
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                DynamicParameters parameters = new DynamicParameters();
                parameters.Add("@StartDate", StartDate, DbType.String, ParameterDirection.Input);
                parameters.Add("@EndDate", EndDate, DbType.String, ParameterDirection.Input);

                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    var result = connection.QueryMultiple(SQLConfig.GetVoidItems, parameters, commandType: CommandType.StoredProcedure);

                    abstractVoidAndHold.Values.AddRange(result.Read<VoidAndHold>());
                    // The second result set is the total count, read as long; SingleOrDefault
                    // yields 0 when it is empty.
                    abstractVoidAndHold.TotalRecords = result.Read<long>().SingleOrDefault();
                }
            }
            else
            {
                abstractVoidAndHold.TotalRecords = 0;
            }
            return abstractVoidAndHold;
        }
        /// <summary>
        /// Runs against the main database, not a company one. SingleOrDefault returns null when the
        /// company code matches no row and throws InvalidOperationException when it matches more
        /// than one. Callers treat null or blank as company not found.
        /// </summary>
        public string GetConnectionString(string CompanyCode)
        {
            string value = string.Empty;
            DynamicParameters parameters = new DynamicParameters();
            parameters.Add("@CompanyCode", CompanyCode, DbType.String, ParameterDirection.Input);

            using (SqlConnection connection = new SqlConnection(Configurations.ConnectionString))
            {
                var result = connection.Query<string>(SQLConfig.GetConnectionString, parameters, commandType: CommandType.StoredProcedure);
                value = result.SingleOrDefault();
            }
            return value;
        }
    }
}

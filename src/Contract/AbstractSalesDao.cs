/*
 * Contract for the sales reads (dashboard, sales totals, reorder items, voided items), which
 * DataModule binds to SalesDao. It inherits the query helpers of AbstractBaseDao, and every method
 * is keyed by a company code.
 */
using AlvoFen.Common;
using AlvoFen.Common.Paging;
using AlvoFen.Entities.Contract;
using System.Data.SqlClient;

namespace AlvoFen.Data.Contract
{
    public abstract class AbstractSalesDao : AbstractBaseDao
    {
        public abstract SuccessResult<AbstractDashboard> GetDashboardData(string CompanyCode, string StartDate, string EndDate);
        public abstract SuccessResult<AbstractSales> GetSalesData(string CompanyCode, string StartDate, string EndDate);
        public abstract PagedList<AbstractReorderItemsList> GetReorderItems(string CompanyCode);
        public abstract PagedList<AbstractVoidAndHold> GetVoidItems(string CompanyCode, string StartDate, string EndDate);
    }
}

/*
 * Runs the sales DAO against the DEMO company's data and checks each query's figures. It also
 * checks the fallbacks for a company with no database: code 400 for single results and an empty
 * list for lists. xUnit makes a new class instance per test, so each test gets a fresh container
 * and DAO from StandIn.
 */
using System.Linq;
using Autofac;
using AlvoFen.Data.Contract;
using AlvoFen.Data.V1;
using Xunit;

namespace AlvoFen.Data.Tests
{
    public class SalesDaoTests
    {
        private readonly AbstractSalesDao dao = StandIn.Container().Resolve<AbstractSalesDao>();

        [Fact]
        public void GetConnectionStringFindsTheCompanyDatabase()
        {
            // The company code picks the connection string: DEMO gives one naming database
            // alvofen_demo, and an unknown code gives null.
            var sales = (SalesDao)dao;
            Assert.Contains("Database=alvofen_demo", sales.GetConnectionString("DEMO"));
            Assert.Null(sales.GetConnectionString("NONE"));
        }

        [Fact]
        public void DashboardTotalsTheSoldLinesOfTheRange()
        {
            // DEMO's lines in this range sum to 10.50 over 7 units in two products, with Cola 0.5l
            // listed before Milk 1l, whose amount is 4.50.
            var result = dao.GetDashboardData("DEMO", "2026-12-01", "2026-12-03");
            Assert.Equal(200, result.Code);
            Assert.Equal(10.50m, result.Item.TotalSales);
            Assert.Equal(7m, result.Item.TotalQuantity);
            Assert.Equal(new[] { "Cola 0.5l", "Milk 1l" }, result.Item.Products.Select(x => x.ProductName));
            Assert.Equal(4.50m, result.Item.Products[1].Amount);
        }

        [Fact]
        public void SalesDataSplitsSoldVoidAndHeld()
        {
            // Each total is its own figure rather than a share of one sum: 16.50 sold, 2.50 voided
            // and 4.20 held.
            var result = dao.GetSalesData("DEMO", "2026-12-02", "2026-12-05");
            Assert.Equal(200, result.Code);
            Assert.Equal(16.50m, result.Item.TotalSales);
            Assert.Equal(2.50m, result.Item.TotalVoid);
            Assert.Equal(4.20m, result.Item.TotalHold);
        }

        [Fact]
        public void ReorderItemsStandUnderTheirSupplier()
        {
            var suppliers = dao.GetReorderItems("DEMO").Values;
            // Suppliers come back as S1 then S2, each holding only its own items: EGGS and MILK
            // under S1, and COLA alone under S2 with a reorder level of 12.
            Assert.Equal(new[] { "S1", "S2" }, suppliers.Select(x => x.suppcode));
            Assert.Equal(new[] { "EGGS", "MILK" }, suppliers[0].abstractReorders.Select(x => x.itemcode));
            Assert.Equal("COLA", Assert.Single(suppliers[1].abstractReorders).itemcode);
            Assert.Equal(12m, suppliers[1].abstractReorders[0].reorderlevel);
        }

        [Fact]
        public void VoidItemsGivesVoidedAndHeldLinesWithTheirCount()
        {
            var result = dao.GetVoidItems("DEMO", "2026-12-01", "2026-12-03");
            Assert.Equal(new[] { "V", "H" }, result.Values.Select(x => x.status));
            Assert.Equal("Bread", result.Values[0].description);
            Assert.Equal(new System.DateTime(2026, 12, 3), result.Values[1].saledate);
            // TotalRecords equals the number of lines returned, 2 here: one voided Bread line and
            // one held line.
            Assert.Equal(2, result.TotalRecords);
        }

        [Fact]
        public void AnUnknownCompanyGives400OrAnEmptyList()
        {
            // An unknown company never throws. Single-result methods answer 400 with the message
            // "company not found!", and list methods answer an empty Values list.
            Assert.Equal(400, dao.GetDashboardData("NONE", "2026-12-01", "2026-12-03").Code);
            var sales = dao.GetSalesData("NONE", "2026-12-01", "2026-12-03");
            Assert.Equal(400, sales.Code);
            Assert.Equal("company not found!", sales.Message);
            Assert.Empty(dao.GetReorderItems("NONE").Values);
            Assert.Empty(dao.GetVoidItems("NONE", "2026-12-01", "2026-12-03").Values);
        }
    }
}

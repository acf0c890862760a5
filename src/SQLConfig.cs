/*
 * Names of the stored procedures the DAOs run, each passed as command text with
 * CommandType.StoredProcedure. A value here has to match the procedure's name in the database,
 * schema included, or the call fails at run time.
 */
namespace AlvoFen.Data
{
    internal sealed class SQLConfig
    {
        public const string UserById = "dbo.UserById";
        public const string UserDelete = "dbo.UserDelete";
        public const string GetConnectionString = "dbo.GetConnectionString";
        public const string UsersUpsert = "dbo.UsersUpsert";
        public const string UserLogin = "dbo.UserLogin";
        public const string UserSelectAll = "dbo.UserSelectAll";
        public const string GetDashboardData = "dbo.GetDashboardData";
        public const string GetSalesData = "dbo.GetSalesData";
        public const string GetReorderItems = "dbo.GetReorderItems";
        public const string GetVoidItems = "dbo.GetVoidItems";
    }
}

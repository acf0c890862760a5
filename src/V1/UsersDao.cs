/*
 * Performs user login and user create, read, update and delete through stored procedures on the
 * main database from Configurations.ConnectionString. Single-user calls share one pattern: the
 * first result set is a status row mapped to a SuccessResult, and the second is the Users row
 * placed in its Item. The listing reads a page of users followed by the total count, and delete
 * reads a single flag.
 */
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
    public class UsersDao : AbstractUsersDao
    {
        public override SuccessResult<AbstractUsers> UsersLogin(string UserName, string Password, string CompanyCode)
        {
            SuccessResult<AbstractUsers> abstractUsers = null;

            DynamicParameters parameters = new DynamicParameters();
            parameters.Add("@UserName", UserName, DbType.String, ParameterDirection.Input);
            // Username, password and company code are sent unchanged. This method does no checking
            // of its own and returns whatever status the procedure reports.
            parameters.Add("@Password", Password, DbType.String, ParameterDirection.Input);
            parameters.Add("@CompanyCode", CompanyCode, DbType.String, ParameterDirection.Input);
            using (SqlConnection connection = new SqlConnection(Configurations.ConnectionString))
            {
                var result = connection.QueryMultiple(SQLConfig.UserLogin, parameters, commandType: CommandType.StoredProcedure);
                abstractUsers = result.Read<SuccessResult<AbstractUsers>>().SingleOrDefault();
                abstractUsers.Item = result.Read<Users>().SingleOrDefault();
            }

            // The caller gets the procedure's status row with the user in Item, or a null Item
            // when the second set is empty.
            return abstractUsers;
        }
        public override PagedList<AbstractUsers> UserAll(PageParam pageParam, string search)
        {
            PagedList<AbstractUsers> abstractUsers = new PagedList<AbstractUsers>();

            DynamicParameters parameters = new DynamicParameters();
            // Paging is driven by Offset and Limit inside the procedure; this method does no
            // slicing of its own.
            parameters.Add("@Offset", pageParam.Offset, DbType.Int32, ParameterDirection.Input);
            parameters.Add("@Limit", pageParam.Limit, DbType.Int32, ParameterDirection.Input);
            parameters.Add("@Search", search, DbType.String, ParameterDirection.Input);
            using (SqlConnection connection = new SqlConnection(Configurations.ConnectionString))
            {
                var result = connection.QueryMultiple(SQLConfig.UserSelectAll, parameters, commandType: CommandType.StoredProcedure);

                abstractUsers.Values.AddRange(result.Read<Users>());
                // The second result set is read as the total record count; an empty set gives 0.
                abstractUsers.TotalRecords = result.Read<long>().SingleOrDefault();
            }

            return abstractUsers;
        }
        public override SuccessResult<AbstractUsers> UserById(int id)
        {
            SuccessResult<AbstractUsers> abstractUsers = null;

            DynamicParameters parameters = new DynamicParameters();
            parameters.Add("@Id", id, DbType.Int32, ParameterDirection.Input);

            using (SqlConnection connection = new SqlConnection(Configurations.ConnectionString))
            {
                var result = connection.QueryMultiple(SQLConfig.UserById, parameters, commandType: CommandType.StoredProcedure);
                // The status row is read before the user row; swapping the reads would map the
                // wrong set onto each type.
                abstractUsers = result.Read<SuccessResult<AbstractUsers>>().SingleOrDefault();
                abstractUsers.Item = result.Read<Users>().SingleOrDefault();
            }

            return abstractUsers;
        }
        public override SuccessResult<AbstractUsers> UserUpsert(AbstractUsers abstractusers)
        {
            SuccessResult<AbstractUsers> dboAbstractUser = null;

            DynamicParameters parameters = new DynamicParameters();
            parameters.Add("@UserName", abstractusers.UserName, DbType.String, ParameterDirection.Input);
            // An Id above 0 selects the update path by also sending @Id and @ModifiedBy. For an Id
            // of 0 or less, neither of these is sent, only @UserName.
            if (abstractusers.Id > 0)
            {
                parameters.Add("@Id", abstractusers.Id, DbType.Int32, ParameterDirection.Input);
                parameters.Add("@ModifiedBy", abstractusers.ModifiedBy, DbType.Int32, ParameterDirection.Input);
            }
            using (SqlConnection connection = new SqlConnection(Configurations.ConnectionString))
            {
                var result = connection.QueryMultiple(SQLConfig.UsersUpsert, parameters, commandType: CommandType.StoredProcedure);
                dboAbstractUser = result.Read<SuccessResult<AbstractUsers>>().SingleOrDefault();
                dboAbstractUser.Item = result.Read<Users>().SingleOrDefault();
            }
            return dboAbstractUser;
        }
        public override bool UserDelete(int id)
        {
            bool deleted = false;

            DynamicParameters parameters = new DynamicParameters();
            parameters.Add("@Id", id, DbType.Int32, ParameterDirection.Input);

            using (SqlConnection connection = new SqlConnection(Configurations.ConnectionString))
            {
                // The first column of the first row is read as bool. No rows give false, and more
                // than one row makes SingleOrDefault throw.
                var result = connection.Query<bool>(SQLConfig.UserDelete, parameters, commandType: CommandType.StoredProcedure);
                deleted = result.SingleOrDefault();
            }
            return deleted;
        }
    }
}

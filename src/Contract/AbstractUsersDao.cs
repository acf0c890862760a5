/*
 * Contract for user login and user create, read, update and delete, bound to UsersDao in
 * DataModule. Single-user calls return a SuccessResult with status and user, listing returns a
 * PagedList, and delete returns only a flag.
 */
using AlvoFen.Common;
using AlvoFen.Common.Paging;
using AlvoFen.Entities.Contract;
using System.Data.SqlClient;
 
namespace AlvoFen.Data.Contract
{
    public abstract class AbstractUsersDao : AbstractBaseDao
    {
        public abstract SuccessResult<AbstractUsers> UsersLogin(string UserName, string Password, string CompanyCode);
        public abstract PagedList<AbstractUsers> UserAll(PageParam pageParam, string search);
        public abstract SuccessResult<AbstractUsers> UserById(int id);
        public abstract SuccessResult<AbstractUsers> UserUpsert(AbstractUsers abstractusers);
        public abstract bool UserDelete(int id);
    }
}

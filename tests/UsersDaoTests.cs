/*
 * Checks the users DAO through a fresh container per test: login by name, password and company,
 * paging with an optional name search, lookup by id, and insert, update and delete. The tests that
 * write remove the users they add at their end, so the four fixed users the paging test counts
 * stay as they are.
 */
using System.Linq;
using Autofac;
using AlvoFen.Common.Paging;
using AlvoFen.Data.Contract;
using AlvoFen.Entities.V1;
using Xunit;

namespace AlvoFen.Data.Tests
{
    public class UsersDaoTests
    {
        private readonly AbstractUsersDao dao = StandIn.Container().Resolve<AbstractUsersDao>();

        [Fact]
        public void LoginGivesTheUser()
        {
            var result = dao.UsersLogin("maria", "Maria#2", "DEMO");
            Assert.Equal(200, result.Code);
            Assert.Equal("success", result.Message);
            Assert.Equal(2, result.Item.Id);
            Assert.Equal(1, result.Item.ModifiedBy);
        }

        [Fact]
        public void LoginWithAWrongPasswordGivesNoUser()
        {
            // The password differs from the right one only in the case of one letter, yet gives
            // 401 and no user, so the check is case-sensitive.
            var result = dao.UsersLogin("maria", "maria#2", "DEMO");
            Assert.Equal(401, result.Code);
            Assert.Null(result.Item);
        }

        [Fact]
        public void UserAllGivesAPageAndTheTotal()
        {
            var all = dao.UserAll(new PageParam { Offset = 0, Limit = 2 }, null);
            Assert.Equal(new[] { "admin", "maria" }, all.Values.Select(x => x.UserName));
            // TotalRecords counts all four users even though the page holds only the first two.
            Assert.Equal(4, all.TotalRecords);

            // "ma" matches maria and marco, so the total is 2. Offset 1 skips maria, which leaves
            // marco as the only value in the page of up to 5.
            var searched = dao.UserAll(new PageParam { Offset = 1, Limit = 5 }, "ma");
            Assert.Equal("marco", Assert.Single(searched.Values).UserName);
            Assert.Equal(2, searched.TotalRecords);
        }

        [Fact]
        public void UserByIdGivesTheUserOr404()
        {
            var found = dao.UserById(3);
            Assert.Equal(200, found.Code);
            Assert.Equal("marco", found.Item.UserName);

            // An id with no user gives code 404 and a null Item rather than an exception.
            var missing = dao.UserById(999);
            Assert.Equal(404, missing.Code);
            Assert.Null(missing.Item);
        }

        [Fact]
        public void UserUpsertInsertsThenUpdates()
        {
            // With Id left at 0 the upsert inserts and returns the user with its new Id; passing
            // that Id back updates the same row.
            var inserted = dao.UserUpsert(new Users { UserName = "tester" }).Item;
            Assert.Equal("tester", dao.UserById(inserted.Id).Item.UserName);

            var updated = dao.UserUpsert(new Users { Id = inserted.Id, UserName = "tested", ModifiedBy = 1 });
            Assert.Equal(200, updated.Code);
            Assert.Equal("tested", updated.Item.UserName);
            Assert.Equal(1, updated.Item.ModifiedBy);
            dao.UserDelete(inserted.Id);
        }

        [Fact]
        public void UserDeleteTellsWhetherARowWent()
        {
            int id = dao.UserUpsert(new Users { UserName = "leaving" }).Item.Id;
            // The first delete removes the row and returns true; the second finds nothing left to
            // remove and returns false.
            Assert.True(dao.UserDelete(id));
            Assert.False(dao.UserDelete(id));
        }
    }
}

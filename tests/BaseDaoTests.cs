/*
 * Checks the DAO plumbing shared by all DAOs. The tests confirm that DataModule maps each abstract
 * DAO to its V1 class and creates a new one on every resolve. They check how the base class turns
 * blank text and string arrays into parameter values. They also check that ExecuteDynamicQuery
 * takes a page of rows from a batch's first result set and the total from its second, in both
 * typed and dynamic form. The data tests reach the database through StandIn's container.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using AlvoFen.Common.Paging;
using AlvoFen.Data.Contract;
using AlvoFen.Data.V1;
using AlvoFen.Entities.Contract;
using AlvoFen.Entities.V1;
using Xunit;

namespace AlvoFen.Data.Tests
{
    public class BaseDaoTests
    {
        /// <summary>
        /// Two statements in one batch. The first returns the page: users with Id up to 3, ordered
        /// by Id, at most two. The second counts all those users. With three such users the page
        /// holds admin and maria while TotalRecords is 3.
        /// </summary>
        private const string Query = "SELECT Id, UserName, ModifiedBy FROM Users WHERE Id <= 3 ORDER BY Id LIMIT 2; SELECT COUNT(*) FROM Users WHERE Id <= 3";

        /// <summary>
        /// Derives from AbstractBaseDao only to reach its String and GetStringForArray helpers from
        /// the test.
        /// </summary>
        private class ParameterDao : AbstractBaseDao
        {
            public object Text(string value)
            {
                return String(value);
            }

            public object Array(string[] value)
            {
                return GetStringForArray(value);
            }
        }

        [Fact]
        public void DataModuleResolvesEachContractToANewV1Dao()
        {
            using (var container = StandIn.Container())
            {
                Assert.IsType<UsersDao>(container.Resolve<AbstractUsersDao>());
                Assert.IsType<SalesDao>(container.Resolve<AbstractSalesDao>());
                Assert.NotSame(container.Resolve<AbstractUsersDao>(), container.Resolve<AbstractUsersDao>());
                Assert.NotSame(container.Resolve<AbstractSalesDao>(), container.Resolve<AbstractSalesDao>());
            }
        }

        [Fact]
        public void ParameterHelpersSendBlankTextAndNoArrayAsNull()
        {
            var dao = new ParameterDao();
            Assert.Equal(DBNull.Value, dao.Text(null));
            // Text that is only whitespace becomes DBNull, but text with content keeps its
            // surrounding spaces, as " a " shows below.
            Assert.Equal(DBNull.Value, dao.Text("  "));
            Assert.Equal(" a ", dao.Text(" a "));
            Assert.Equal(DBNull.Value, dao.Array(null));
            // Only a null array becomes DBNull; an empty array joins to an empty string, and items
            // are joined with commas and no spaces.
            Assert.Equal("", dao.Array(new string[0]));
            Assert.Equal("a,b", dao.Array(new[] { "a", "b" }));
        }

        [Fact]
        public async Task ExecuteDynamicQueryReadsRowsThenTotal()
        {
            var dao = StandIn.Container().Resolve<AbstractUsersDao>();
            var page = new PageParam { Offset = 0, Limit = 2 };

            var typed = await dao.ExecuteDynamicQuery<AbstractUsers, Users>(Query, page);
            Assert.Equal(new[] { "admin", "maria" }, typed.Item.Values.Select(x => x.UserName));
            Assert.Equal(3, typed.Item.TotalRecords);
            // Limit comes from the PageParam passed in, not from how many rows were read.
            Assert.Equal(2, typed.Item.Limit);

            var rows = await dao.ExecuteDynamicQuery(Query, page);
            Assert.Equal("maria", (string)rows.Item.Values[1].UserName);
            Assert.Equal(3, rows.Item.TotalRecords);
        }
    }
}

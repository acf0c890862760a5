/*
 * Base class for the data-access classes, giving them helpers that run SQL through Dapper and
 * shape the results. Both query runners open a connection from Configurations.ConnectionString.
 * Each expects a batch that returns rows and then a single count, and wraps both in a PagedList
 * inside a SuccessResult with Code 200. The protected helpers turn blank strings and null arrays
 * into DBNull so they reach SQL as NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using AlvoFen.Common;
using AlvoFen.Common.Paging;

namespace AlvoFen.Data
{
    public abstract class AbstractBaseDao
    {
        public async Task<SuccessResult<PagedList<A>>> ExecuteDynamicQuery<A, I>(string query, PageParam param) where A : BaseModel where I : BaseModel
        {
            var page = new PagedList<A>(param);
            using (var connection = new SqlConnection(Configurations.ConnectionString))
            {
                var results = await connection.QueryMultipleAsync(query);

                page.Values.AddRange(results.Read<I>().Select(x => (A)(BaseModel)x));
                // SingleOrDefault gives 0 when the count result set is empty and throws when it
                // has more than one row.
                page.TotalRecords = results.Read<int>().SingleOrDefault();
            }

            return new SuccessResult<PagedList<A>> { Item = page, Code = 200 };
        }
        public async Task<SuccessResult<PagedList<dynamic>>> ExecuteDynamicQuery(string query, PageParam param)
        {
            var page = new PagedList<dynamic>(param);
            using (var connection = new SqlConnection(Configurations.ConnectionString))
            {
                var results = await connection.QueryMultipleAsync(query);

                page.Values.AddRange(results.Read<dynamic>());
                page.TotalRecords = results.Read<int>().SingleOrDefault();
            }

            return new SuccessResult<PagedList<dynamic>> { Item = page, Code = 200 };
        }

        protected dynamic String(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return DBNull.Value;
            return value;
        }
        protected dynamic GetStringForArray(string[] value)
        {
            if (value == null)
                return DBNull.Value;
            // An empty array gives an empty string, not DBNull; for ["a","b"] the value sent is
            // "a,b".
            return string.Join(",", value);
        }
    }
}

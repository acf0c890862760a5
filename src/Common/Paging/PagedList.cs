/*
 * One page of results, with Offset and Limit copied from the request. Values starts as an empty
 * list. TotalRecords counts every match, not only this page's: a page of 2 can report 4.
 */
using System.Collections.Generic;

namespace AlvoFen.Common.Paging
{
    public class PagedList<T>
    {
        public PagedList()
        {
        }

        public PagedList(PageParam param)
        {
            Offset = param.Offset;
            Limit = param.Limit;
        }

        public int Offset { get; set; }
        public int Limit { get; set; }
        public List<T> Values { get; set; } = new List<T>();
        public long TotalRecords { get; set; }
    }
}

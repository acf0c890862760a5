/*
 * Page request: Offset is how many matches to skip, Limit how many to return.
 */
namespace AlvoFen.Common.Paging
{
    public class PageParam
    {
        public int Offset { get; set; }
        public int Limit { get; set; }
    }
}

/*
 * Wraps one result item with a numeric status code and a message.
 */
namespace AlvoFen.Common
{
    public class SuccessResult<T>
    {
        public T Item { get; set; }
        public int Code { get; set; }
        public string Message { get; set; }
    }
}

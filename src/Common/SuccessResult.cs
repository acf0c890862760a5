namespace AlvoFen.Common
{
    /// <summary>
    /// Code and Message come from a procedure's status row; Item is the data that follows it.
    /// </summary>
    public class SuccessResult<T>
    {
        public T Item { get; set; }
        public int Code { get; set; }
        public string Message { get; set; }
    }
}

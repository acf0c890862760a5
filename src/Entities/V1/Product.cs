/*
 * One product's dashboard line: its name, quantity sold and amount.
 */
using AlvoFen.Common;

namespace AlvoFen.Entities.V1
{
    public class Product : BaseModel
    {
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
    }
}

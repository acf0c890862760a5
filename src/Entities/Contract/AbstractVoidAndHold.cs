/*
 * One sale line from a range that was voided or held, with its date, item, quantity and amount;
 * the tests see status values "V" and "H".
 */
using System;
using AlvoFen.Common;

namespace AlvoFen.Entities.Contract
{
    public abstract class AbstractVoidAndHold : BaseModel
    {
        public DateTime saledate { get; set; }
        public string itemcode { get; set; }
        public string description { get; set; }
        public decimal qty { get; set; }
        public decimal amount { get; set; }
        public string status { get; set; }
    }
}

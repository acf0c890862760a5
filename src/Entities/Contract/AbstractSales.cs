/*
 * Totals for a range, kept apart as sold, voided and held amounts.
 */
using AlvoFen.Common;

namespace AlvoFen.Entities.Contract
{
    public abstract class AbstractSales : BaseModel
    {
        public decimal TotalSales { get; set; }
        public decimal TotalVoid { get; set; }
        public decimal TotalHold { get; set; }
    }
}

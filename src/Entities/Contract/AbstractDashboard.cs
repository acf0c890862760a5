/*
 * Dashboard figures for a date range: summed sales amount and quantity, plus one line per product.
 */
using System.Collections.Generic;
using AlvoFen.Common;
using AlvoFen.Entities.V1;

namespace AlvoFen.Entities.Contract
{
    public abstract class AbstractDashboard : BaseModel
    {
        public decimal TotalSales { get; set; }
        public decimal TotalQuantity { get; set; }
        public List<Product> Products { get; set; }
    }
}

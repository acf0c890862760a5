/*
 * Concrete despite its name: a supplier's code and name, holding the items to reorder from that
 * supplier.
 */
using System.Collections.Generic;
using AlvoFen.Common;

namespace AlvoFen.Entities.Contract
{
    public class AbstractReorderItemsList : BaseModel
    {
        public string suppcode { get; set; }
        public string suppname { get; set; }
        public List<AbstractReorderItems> abstractReorders { get; set; }
    }
}

using System.Collections.Generic;
using AlvoFen.Common;

namespace AlvoFen.Entities.Contract
{
    /// <summary>
    /// A supplier with its items to reorder; built by Dapper straight from the supplier rows.
    /// </summary>
    public class AbstractReorderItemsList : BaseModel
    {
        public string suppcode { get; set; }
        public string suppname { get; set; }
        public List<AbstractReorderItems> abstractReorders { get; set; }
    }
}

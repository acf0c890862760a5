/*
 * One stock item to reorder, with its supplier code, item code, description, current stock and
 * reorder level.
 */
using AlvoFen.Common;

namespace AlvoFen.Entities.Contract
{
    public abstract class AbstractReorderItems : BaseModel
    {
        public string suppcode { get; set; }
        public string itemcode { get; set; }
        public string description { get; set; }
        public decimal stock { get; set; }
        public decimal reorderlevel { get; set; }
    }
}

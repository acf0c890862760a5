/*
 * A user record: numeric Id, UserName and the ModifiedBy number.
 */
using AlvoFen.Common;

namespace AlvoFen.Entities.Contract
{
    public abstract class AbstractUsers : BaseModel
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public int ModifiedBy { get; set; }
    }
}

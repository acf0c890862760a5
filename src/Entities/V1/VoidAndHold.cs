/*
 * Concrete form of AbstractVoidAndHold that adds no members, so it can be created.
 */
using AlvoFen.Entities.Contract;

namespace AlvoFen.Entities.V1
{
    public class VoidAndHold : AbstractVoidAndHold
    {
    }
}

/*
 * Empty abstract base that gives the entity classes one common type.
 */
namespace AlvoFen.Common
{
    public abstract class BaseModel
    {
    }
}

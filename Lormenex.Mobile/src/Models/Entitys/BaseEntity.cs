/*
 * Abstract base that gives each entity an integer Id, fixed at construction.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public abstract class BaseEntity
    {
        public int Id { get; private set; }

        public BaseEntity(int id)
        {
            Id = id;
        }
    }
}

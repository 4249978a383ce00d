/*
 * Lists group kinds. Standart is set to 0 and the two members after it take 1 and 2 implicitly.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum ObjectGroupType
    {
        Standart = 0,
        Location,
        Departament
    }
}

/*
 * Lists object kinds with the gapped codes 1, 3 and 31. Casting any other integer gives a value
 * with no name.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum ObjectType
    {
        Car = 1,
        Driver = 3,
        OperatedZone = 31
    }
}

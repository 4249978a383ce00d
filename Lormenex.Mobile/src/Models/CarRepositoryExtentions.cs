/*
 * Adds a Find extension that lazily filters a car sequence by a caller's predicate, keeping source
 * order.
 */
using System.Collections.Generic;
using System.Linq;

using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models
{
    public static class CarRepositoryExtentions
    {
        public static IEnumerable<Car> Find(this IEnumerable<Car> cars, System.Func<Car, bool> func)
            => cars.Where(car => func(car));
    }
}

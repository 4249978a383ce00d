/*
 * Keeps, for each car, driver or operated zone, the list of object groups it belongs to, built
 * from group data held in the local cache. Download fetches the current account's group data and
 * stores it in the cache under OBJECT_GROUP_REPOSITORY. Download does not touch any instance: Init
 * must read that cache entry back and rebuild the lookup through Map. Lookups go through the
 * two-part indexer, which returns a shared placeholder group for objects that belong to no group.
 */
using Lormenex.Mobile.Additional.Extensions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models
{
    public class GroupsRepository
    {
        public const string OBJECT_GROUP_REPOSITORY = "GroupsRepository";
        /// <summary>
        /// The key is object id plus object kind, and Tuple compares by value, so car 5 and driver
        /// 5 are separate entries.
        /// </summary>
        private Dictionary<Tuple<int, ObjectType>, List<ObjectGroup>> _objects;
        private ObjectGroup _emptyObjectGroup;

        public GroupsRepository()
        {
            _objects = new Dictionary<Tuple<int, ObjectType>, List<ObjectGroup>>();
            // The placeholder has id 0, and this one instance is shared by every fallback list the
            // indexer returns.
            _emptyObjectGroup = new ObjectGroup(
                0,
                "Без группы",
                false,
                DateTime.Now,
                ObjectGroupType.Standart);
        }

        public List<ObjectGroup> this[int objectId, ObjectType objectType]
        {
            get
            {
                var key = new Tuple<int, ObjectType>(objectId, objectType);
                if (_objects.ContainsKey(key))
                {
                    // The indexer returns the stored list itself, so a caller that adds or removes
                    // items changes the repository's data.
                    return _objects[key];
                }
                // Each miss makes a new list, but every such list holds the same placeholder
                // object.
                return new List<ObjectGroup>() { _emptyObjectGroup };
            }
        }

        public static async Task<bool> Download(CancellationToken cancellationToken)
        {
            var response = await DataService.CommonDataService.GetGroupData(AccountManager.GetInstance().GetAuthToken(), AccountManager.GetInstance().AccountId, cancellationToken);
            if (response.IsValid)
            {
                try
                {
                    // The cache also gets the UTC write time. A false result covers both an
                    // invalid response and a failed write.
                    await LocalCacheService.WriteToCache(OBJECT_GROUP_REPOSITORY, response.Data, DateTime.UtcNow);
                    return true;
                }
                catch (Exception ex) 
                {
                    Console.Error.WriteLine(ex.Message);
                }
            }
            return false;
        }

        private static Dictionary<Tuple<int, ObjectType>, List<ObjectGroup>> Map(ObjectGroupsDTO data)
        {
            var objects = new Dictionary<Tuple<int, ObjectType>, List<ObjectGroup>>();
            foreach (var objectGroup in data.Data)
            {
                // Hidden groups never enter the lookup, so every stored group gets Hidden as false
                // below.
                if (objectGroup.Attributes.Hidden.ToBool(false))
                {
                    continue;
                }
                var group = new ObjectGroup(
                    objectGroup.Id,
                    objectGroup.Attributes.Name,
                    objectGroup.Attributes.Hidden.ToBool(false),
                    objectGroup.Attributes.DateOfCreation,
                    (ObjectGroupType)objectGroup.Attributes.Type
                );
                // All members of a group share one ObjectGroup instance. Example: group A has cars
                // 5 and 7 and driver 5, and group B has car 5. This gives (5, Car) → [A, B], (7,
                // Car) → [A] and (5, Driver) → [A].
                foreach (var car in objectGroup.Relationships.Cars.Data)
                {
                    var key = new Tuple<int, ObjectType>(car.Id, ObjectType.Car);
                    if (!objects.ContainsKey(key)) objects.Add(key, new List<ObjectGroup>());
                    objects[key].Add(group);
                }
                foreach (var driver in objectGroup.Relationships.Drivers.Data)
                {
                    var key = new Tuple<int, ObjectType>(driver.Id, ObjectType.Driver);
                    if (!objects.ContainsKey(key)) objects.Add(key, new List<ObjectGroup>());
                    objects[key].Add(group);
                }
                foreach (var zone in objectGroup.Relationships.Zones.Data)
                {
                    var key = new Tuple<int, ObjectType>(zone.Id, ObjectType.OperatedZone);
                    if (!objects.ContainsKey(key)) objects.Add(key, new List<ObjectGroup>());
                    objects[key].Add(group);
                }
            }
            return objects;
        }

        public void Init()
        {
            try
            {
                var objectGroupResponse = LocalCacheService.ReadFromCache<ObjectGroupsDTO>(OBJECT_GROUP_REPOSITORY);
                // _objects is replaced only after Map succeeds, so a read or mapping error leaves
                // the previous lookup in place.
                _objects = Map(objectGroupResponse);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
        }
    }
}

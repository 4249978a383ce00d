/*
 * Holds a vehicle's identity and descriptive fields. The constructor sets all of them once, except
 * GroupIds, which SetGroups can replace later. The computed strings join fields for display.
 * Equality and hashing use only Id and Type, so cars can be matched in sets and lookups.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Localization;
using Microsoft.Maui.Graphics;

namespace Lormenex.Mobile.Models.Entitys
{
    public class Car : BaseEntity
    {
        public bool IsIgnitionForOdometerUsed { get; private set; }

        public string LicensePlate { get; private set; }

        public string Model { get; private set; }

        public string Type { get; private set; }

        public int TypeId { get; private set; }

        public string VIN { get; private set; }

        public string InventoryNumber { get; private set; }

        public int[] GroupIds { get; private set; }

        /// <summary>
        /// Only id is required. Omitted arguments leave the strings and GroupIds null, typeId at 1
        /// and IsIgnitionForOdometerUsed true.
        /// </summary>
        public Car(int id, string licensePlate = null, string model = null, string type = null, int typeId = 1,
            string vin = null, bool isIgnitionForOdometerUsed = true, string inventoryNumber = null, int[] groupIds = null) : base(id)
        {
            LicensePlate = licensePlate;
            Model = model;
            Type = type;
            VIN = vin;
            IsIgnitionForOdometerUsed = isIgnitionForOdometerUsed;
            InventoryNumber = inventoryNumber;
            TypeId = typeId;
            GroupIds = groupIds;
        }

        /// <summary>
        /// Stores the array reference as given; null is accepted.
        /// </summary>
        public void SetGroups(int[] groupIds)
        {
            GroupIds = groupIds;
        }

        public override string ToString()
        {
            // For id 7 and plate AB123 this yields "7 AB123"; a null plate leaves a trailing
            // space.
            return $"{Id} {LicensePlate}";
        }

        public string RegNumberModelString
        {
            get
            {
                // A null part concatenates as empty, so a car with no model gives the plate
                // followed by " | ".
                return LicensePlate + " | " + Model;
            }
        }

        public string MileageString
        {
            get
            {
                return "Пробег: " + Model;
            }
        }

        public string PositionString
        {
            get
            {
                return "Unknown";
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Car))
            {
                return false;
            }

            Car c = (Car)obj;
            return Id == c.Id && Type == c.Type;
        }

        public override int GetHashCode()
        {
            // A null Type hashes as 0, which matches Equals treating two null Types as equal.
            return Id.GetHashCode() ^ (Type?.GetHashCode() ?? 0);
        }
    }
}

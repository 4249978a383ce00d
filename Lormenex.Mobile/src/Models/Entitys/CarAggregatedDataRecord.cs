/*
 * Value-type record of per-car statistics aggregated over one DateTimeRange, filled by a single
 * constructor call. Nullable doubles let each measure be absent on its own, while the three hour
 * counts are plain integers that default to zero. Being a struct, it is copied on assignment. A
 * default instance has CarId 0, every nullable measure null and Range left at its default.
 */
using Lormenex.Mobile.Additional.Helpers;
using System;

namespace Lormenex.Mobile.Models.Entitys
{
    public struct CarAggregatedDataRecord
    {
        public int CarId { get; set; }

        public DateTimeRange Range { get; set; }

        public double? Mileage { get; set; }

        public double? FuelDrain { get; set; }

        public double? FuelFilling { get; set; }

        public double? FuelConsumption { get; set; }

        public double? FuelConsumptionHour { get; set; }

        public double? FuelConsumptionKm { get; set; }

        public double? IdleFuelVolume { get; set; }

        public double? MovementFuelVolume { get; set; }

        public int IdleHours { get; set; }

        public int WorkingHours { get; set; }

        public int MovementHours { get; set; }

        public double? Scoring { get; set; }

        public double? MaxSpeed { get; set; }

        public double? AverageSpeed { get; set; }


        /// <summary>
        /// Arguments map one-to-one onto the properties of the same meaning, with fuelConsumtion
        /// feeding FuelConsumption. Null and 0 stay distinct for every measure except the hour
        /// counts, which cannot be null.
        /// </summary>
        public CarAggregatedDataRecord(int carId,
                                        DateTimeRange range,
                                        double? mileage,
                                        double? fuelDrain,
                                        double? fuelFilling,
                                        double? fuelConsumtion,
                                        double? fuelConsumptionHour,
                                        double? fuelConsumptionKm,
                                        double? idleFuelVolume,
                                        double? movementFuelVolume,
                                        int idleHours,
                                        int workingHours,
                                        int movementHours,
                                        double? scoring,
                                        double? maxSpeed,
                                        double? averageSpeed)
        {
            // The assignment order differs from the parameter order, but each property is set
            // exactly once, so reordering these lines changes nothing.
            CarId = carId;
            Range = range;
            Mileage = mileage;
            FuelDrain = fuelDrain;
            FuelFilling = fuelFilling;
            FuelConsumptionHour = fuelConsumptionHour;
            IdleFuelVolume = idleFuelVolume;
            MovementFuelVolume = movementFuelVolume;
            IdleHours = idleHours;
            WorkingHours = workingHours;
            MovementHours = movementHours;
            FuelConsumptionKm = fuelConsumptionKm;
            Scoring = scoring;
            MaxSpeed = maxSpeed;
            AverageSpeed = averageSpeed;
            FuelConsumption = fuelConsumtion;
        }
    }
}

/*
 * Vehicle view row with state and brand ids and names, two nullable year fields, current mileage,
 * load capacity in kilos and an active flag.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Vehiculos_DTO
    {
        public int id { get; set; }
        public string nombreVehiculo { get; set; }
        public int estadoVehiculo_ids { get; set; }
        public string estadoVehiculo { get; set; }
        public int marcaVehiculo_ids { get; set; }
        public string marcaVehiculo { get; set; }
        public Nullable<int> añoVehiculo { get; set; }
        public Nullable<int> anio { get; set; }
        public long kilometrajeActual { get; set; }
        public decimal kilosDeCarga { get; set; }
        public bool activo { get; set; }

    }
}

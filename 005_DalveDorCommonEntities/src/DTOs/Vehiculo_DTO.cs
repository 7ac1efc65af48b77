/*
 * Editable vehicle record that keeps only ids for state and brand, two nullable year fields,
 * mileage, load capacity and an active flag.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class Vehiculo_DTO
    {
        public int id { get; set; }
        public string nombreVehiculo { get; set; }
        public int estadoVehiculo_ids { get; set; }
        public Nullable<int> añoVehiculo { get; set; }
        public Nullable<int> anio { get; set; }
        public long kilometrajeActual { get; set; }
        public int marcaVehiculo_ids { get; set; }
        public decimal kilosDeCarga { get; set; }
        public bool activo { get; set; }
    }
}

/*
 * Spare part used in a yard control, combining the link row fields with article details such as
 * category, unit, measure, weight, pack size, model and brand, and the route sheet id.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_RepuestosXControlDeplayaDTO 
    { 
public string codigoInterno { get; set; }
public string nombreArticulo { get; set; }
public string rubroArticulo { get; set; }
public decimal medidaUnidad { get; set; }
public string unidadArticulo { get; set; }
public long hojaDeRuta_id { get; set; }
public Nullable<int> tipoEvento_ids { get; set; }
public decimal pesoKilos { get; set; }
public int cantidadXPack { get; set; }
public string modelo { get; set; }
public string marcaArticulo { get; set; }
public long id { get; set; }
public long controlDePlaya_id { get; set; }
public int articuloRepuesto_id { get; set; }
public int cantidad { get; set; }
    }
}

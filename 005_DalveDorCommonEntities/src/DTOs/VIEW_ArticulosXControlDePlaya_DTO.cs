/*
 * One article row of a controlDePlaya for a hojaDeRuta. It holds empty, full and failed counts
 * plus article descriptive fields, several of them nullable.
 */
namespace DalveDor.Common.Entities.DTOs
{
   public class VIEW_ArticulosXControlDePlaya_DTO
    {
       public long id { get; set; }
       public long controlDePlaya_id { get; set; }
       public int articulo_id { get; set; }
       /// <summary>
       /// cantidadVacios, cantidadLlenos and cantidadFallados are separate counts, and nothing here
       /// totals them or checks them against each other.
       /// </summary>
       public int cantidadVacios { get; set; }
       public int cantidadLlenos { get; set; }
       public int cantidadFallados { get; set; }
       public string codigoInterno { get; set; }
       public string nombreArticulo { get; set; }
       public string tipoEnvase { get; set; }
       public int? tipoEnvase_ids { get; set; }
       public int? cantidadXPack { get; set; }
       public string rubroArticulo { get; set; }
       public decimal? medidaUnidad { get; set; }
       public string unidadArticulo { get; set; }
       public long hojaDeRuta_id { get; set; }
       public int? tipoEvento_ids { get; set; }
       public decimal? pesoKilos { get; set; }
       public string tipoArticulo { get; set; }
       public int? tipoArticulo_ids { get; set; }

    }
}

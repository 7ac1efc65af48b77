/*
 * Describes one article row for a client. It holds code, name, rubro, unit, pack size and envase
 * type as codes and text, commissions, price bounds, an exportarAMovil flag, and IVA values, plus
 * an optional cantidad.
 */
namespace DalveDor.Common.Entities.DTOs
{
   public class VIEW_ArticulosConsumidosRecientes_DTO  
    {
       public int id { get; set; }
       public string codigoInterno { get; set; }
       public int rubro_ids { get; set; }

       public string nombreArticulo { get; set; }
       public int unidad_ids { get; set; }
       public int cantidadXPack { get; set; }
       public int tipoEnvase_ids { get; set; }
       public decimal comisionFamilia { get; set; }
       public decimal comisionEmpresa { get; set; }
       public decimal precioMaximo { get; set; }
       public decimal precioMinimo { get; set; }
       public string rubroArticulo { get; set; }
       public string tipoEnvase { get; set; }
       public string unidadArticulo { get; set; }
       public decimal medidaUnidad { get; set; }
       public bool exportarAMovil { get; set; }
       /// <summary>
       /// IVA is kept in both percentage and factor form for the two invoice kinds, and nothing
       /// here derives one from the other.
       /// </summary>
       public decimal porcIVAFacA { get; set; }
       public decimal factIVAFacA { get; set; }
       public decimal porcIVAConsF { get; set; }
       public decimal factIVAConsF { get; set; }
       
       public int cliente_id { get; set; }

       /// <summary>
       /// cantidad is nullable, so null means no quantity value, which differs from zero.
       /// </summary>
       public  int?  cantidad { get; set; }
    }
}

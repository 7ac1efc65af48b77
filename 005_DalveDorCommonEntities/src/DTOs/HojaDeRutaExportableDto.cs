/*
 * Packs one hoja de ruta view with related views: comodato and abono articles, pending facturas,
 * the article list, envases and servicios técnicos.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
   /// <summary>
   /// No list is created here, so each stays null until it is filled.
   /// </summary>
   public class HojaDeRutaExportableDto
    {
       public VIEW_HojasDeRutas_DTO HojaDeRuta { get; set; }
       public List<VIEW_ComodatosXCliente_DTO> ArticulosComodato { get; set; }
       public List<VIEW_ArticulosXAbonoDTO> ArticulosAbonos { get; set; }
       public List<VIEW_Facturas_DTO> FacturasPendientes { get; set; }
       public List<VIEW_Articulos_DTO> ArticulosLista { get; set; }
       public List<VIEW_EnvasesPorComodato_DTO> Envases { get; set; }
       public List<VIEW_ServiciosTecnicos_DTO> ServiciosTecnicos { get; set; }
    }
}

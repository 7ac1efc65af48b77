/*
 * Mobile container operations, with Devolucion = 0 as the default value of an unset field.
 */
namespace DalveDor.Common.Entities.DTOs
{
   public enum TiposOperacionesEnvasesMobile
   {
       Devolucion = 0,
       Prestamo = 1
   }
}

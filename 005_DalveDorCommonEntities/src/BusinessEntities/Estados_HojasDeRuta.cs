/*
 * Integer codes for route-sheet states, spaced by ten; CERRANDO_RUTA is 60, so it ranks above
 * CERRADA at 50 in any numeric comparison.
 */
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.Common.Entities.BusinessEntities
{
    public class Estados_HojasDeRuta
    {
        public const int GENERADA = 10;
        public const int EN_REPARTO = 20;
        public const int DESCARGADA = 30;
        public const int REP_FINALIZADO = 40;
        public const int CERRADA = 50;
        public const int CERRANDO_RUTA = 60;

    }
}

using System;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public static class ValoresDeContexto
    {
        public static string ObtenerValorDeConfiguracion(string clave)
        {
            throw new NotImplementedException();
        }

        public static string ObtenerValorDeConfiguracion(string clave, string valorPorDefecto)
        {
            throw new NotImplementedException();
        }
    }
}

using System;
using Dapper;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// Values of the key/value settings (table Configuraciones, edited in Back office › Configuraciones).
    /// </summary>
    public static class ValoresDeContexto
    {
        /// <summary>
        /// The value of the key, or null when the key is missing or empty (callers then take their own default).
        /// </summary>
        public static string ObtenerValorDeConfiguracion(string clave)
        {
            return ObtenerValorDeConfiguracion(clave, null);
        }

        /// <summary>
        /// The value of the key, or valorPorDefecto when the key is missing or empty.
        /// </summary>
        public static string ObtenerValorDeConfiguracion(string clave, string valorPorDefecto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var valor = conexion.ExecuteScalar<string>("SELECT \"value\" FROM Configuraciones WHERE \"key\" = @clave", new { clave });
                return string.IsNullOrEmpty(valor) ? valorPorDefecto : valor;
            }
        }
    }
}

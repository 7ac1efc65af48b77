/*
 * Feeds a customer dashboard: the raw RepClientesItem rows plus series of chart points, each a
 * description with a value or a list of values. Count series use int points, while
 * saldosPorRepartosPorTiposDeClientes uses decimal points because it holds amounts.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes
{
    public class RepClientesDashboard
    {
        public List<RepClientesItem> items { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorTiposDeClientes { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorCondicionesDeIva { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorEstados { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorRepartos { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorZonas { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorDiaDeSemana { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorCiudad { get; set; }
        public List<RepDatoParaGrafico<int>> clientesConDispensers { get; set; }
        public List<RepDatoParaGrafico<int>> clientesConAbonos { get; set; }
        public List<RepDatoParaGrafico<decimal>> saldosPorRepartosPorTiposDeClientes { get; set; }
        public List<RepDatoParaGrafico<int>> cantidadPorPromotores { get; set; }
        public List<RepDatoParaGrafico<int>> altasYBajasPorRepartos { get; set; }
    }

    /// <summary>
    /// Generic over the value type. valores lets one description carry several values alongside or
    /// instead of the single valor; this class requires neither.
    /// </summary>
    public class RepDatoParaGrafico<T>
    {
        public string descripcion { get; set; }
        public T valor { get; set; }
        public List<T> valores { get; set; }
    }
}

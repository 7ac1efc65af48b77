/*
 * Stores one route sheet's settlement as a Mongo document. It holds header data for route, driver,
 * day and declared cash, then sections for collections, containers, dispensers, parts and three
 * metric groups. The metric classes are the only ones that compute anything. Their percentages are
 * rederived from stored counts on every read, return 100 when the denominator is zero, and round
 * to two decimals. Each has an empty setter, so any assignment, including one during
 * deserialization, is discarded and the computed value always wins.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.MongoEntities
{
    public class LiquidacionHojaDeRuta : MongoEntity
    {
        public Int64 hojaDeRuta_id { get; set; }
        public Int32 reparto_id { get; set; }
        public String nombreReparto { get; set; }
        public Int32 dia_ids { get; set; }
        public String dia { get; set; }
        public DateTime fechaRuta { get; set; }
        public Decimal montoEfectivoDeclarado { get; set; }
        /// <summary>
        /// diferenciaActual and diferencia are separate stored values, and nothing in this class
        /// computes either.
        /// </summary>
        public Decimal diferenciaActual { get; set; }
        public String nombreRepartidor { get; set; }
        public Int32 repartidor_id { get; set; }
        public Decimal diferencia { get; set; }

        public DetalleDeCobrosRecibidos detalleDeCobros { get; set; }
        public List<LiquidacionDeEnvases> liquidacionDeEnvases { get; set; }
        public List<LiquidacionDispenser> liquidacionDispensers { get; set; }
        public List<LiquidacionRepuesto> liquidacionRepuestos { get; set; }
        public MetricaVisitas metricaVisitas { get; set; }
        public MetricaPedidos metricaPedidos { get; set; }
        public MetricaEnvases metricasEnvases { get; set; }        

    }

    public class DetalleDeCobrosRecibidos
    {
        public Decimal totalEfectivoCobrado { get; set; }
        public Decimal totalEnChequesCobrados { get; set; }
        public Decimal totalEnDepositosCobrados { get; set; }
        public Decimal totalEnRetencionesCobrados { get; set; }
        public Decimal totalGastosRegistrados { get; set; }
        public Decimal totalEfectivoDeclaro { get; set; }
        /// <summary>
        /// This diferencia is stored too, not derived from the totals above.
        /// </summary>
        public decimal diferencia { get; set; }
    }

    public class LiquidacionDeEnvases
    {
        public Int32 articulo_id { get; set; }
        public String nombreArticulo { get; set; }

        /// <summary>
        /// There are four RegistroPlaya snapshots per article, each holding llenos, vacios and
        /// fallados counts. None is computed from the others here.
        /// </summary>
        public RegistroPlaya carga { get; set; }
        public RegistroPlaya descarga { get; set; }
        public RegistroPlaya teorico { get; set; }
        public RegistroPlaya diferencia { get; set; }

        public Int32 vendidos { get; set; }
        public Int32 reutilizables { get; set; }
        public Int32 cambiosDirectos { get; set; }
        public Int32 fallados { get; set; }
        public Int32 prestados { get; set; }
        public Int32 devueltos{ get; set; }
    }

    public class RegistroPlaya
    {
        public Int32 llenos { get; set; }
        public Int32 vacios { get; set; }
        public Int32 fallados { get; set; }
    }

    public class MetricaPedidos
    {
        public Int32 cantidad { get; set; }
        public Int32 visitados { get; set; }
        public Decimal metrica {
            get {
                if (cantidad == 0) return 100;

                // Casting both values to Decimal before dividing keeps the fraction. Example:
                // visitados 7 and cantidad 8 give 0.875 * 100 = 87.5, returned as 87.50.
                return Math.Round((Decimal)this.visitados / (Decimal)this.cantidad * 100, 2);
            }
            set { }
        }
    }

    public class MetricaVisitas
    {
        public Int32 totalClientes { get; set; }
        public Int32 noVisitados { get; set; }
        public Int32 ausentes { get; set; }
        public Decimal metricaNoVisitados {
            get {
                if (this.totalClientes == 0) return 100;

                // Example: noVisitados 1 of totalClientes 800 gives 0.125. Math.Round on Decimal
                // defaults to rounding to even, so the result is 0.12, not 0.13.
                return Math.Round((Decimal)this.noVisitados / (Decimal)this.totalClientes * 100, 2);
            }
            set { }
        }
        public Decimal metricaAusentes {
            get {
                // The base is the visited clients, totalClientes minus noVisitados. Example: 20
                // clients, 4 not visited and 2 ausentes give 2/16*100 = 12.50. If noVisitados
                // exceeds totalClientes, the base and the result turn negative.
                if ((this.totalClientes - this.noVisitados) == 0)
                    return 100;
                return Math.Round((Decimal)this.ausentes / (Decimal)(this.totalClientes - this.noVisitados) * 100, 2);
            }
            set { }
        }
    }

    public class MetricaEnvases
    {
        public Int32 cantidadAdeudada { get; set; }
        public Int32 cantidadRecuperada { get; set; }
        public Int32 cantidadPendientes { get; set; }
        /// <summary>
        /// It is stored, unlike metricaRecuperacion, so its value comes from whoever builds the
        /// document and has no zero guard here.
        /// </summary>
        public Decimal metricaPrestamosPorVentas { get; set; }
        public Decimal metricaRecuperacion {
            get {
                if (cantidadAdeudada == 0) return 100;
                // Example: recuperada 3 of adeudada 4 gives 75.00. Nothing caps the result, so
                // recovering more than is owed yields over 100.
                return Math.Round((Decimal)this.cantidadRecuperada / (Decimal)this.cantidadAdeudada * 100, 2);
            }
            set { }
        }
    }

    public class LiquidacionDispenser
    {
        public Int32 dispenser_id { get; set; }
        public String nroDispenser { get; set; }
        public Boolean esError { get; set; }
        public Boolean esDeFabrica { get; set; }
    }

    public class LiquidacionRepuesto
    {
        public Int32 articulo_id { get; set; }
        public String nombreArticulo { get; set; }
        public Int32 cantidadSalida { get; set; }
        public Int32 cantidadEntrada { get; set; }
        public Int32 cantidadUtilizada { get; set; }
        /// <summary>
        /// diferencia is stored, not computed from the three counts above.
        /// </summary>
        public Int32 diferencia { get; set; }
    }
}

/*
 * Holds one temporary visit or sale record for a client on a hojaDeRuta. It carries cash amounts,
 * position strings, a set of es* flags and state fields. Child lists hold delivered articles,
 * invoice and consumption payments, returns, containers, signatures, cheques, deposits and
 * physical receipts. The constructor fills every child list with an empty list, so code can add
 * items straight away. FacturaGenerada stays null until assigned.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.Common.Entities.DTOs
{
    public  class TEMP_VisitasVentasEntregas_DTO
    {
        /// <summary>
        /// All nine lists are created up front, so a new instance shows empty collections rather
        /// than null. Any caller or deserializer can still replace one with null later.
        /// </summary>
        public TEMP_VisitasVentasEntregas_DTO()
        {
            this.ArticulosEntregados = new List<TEMP_ArticulosXVentasEntregas_DTO>();
            this.CobrosFacturas = new List<TEMP_CobrosFacturas_DTO>();
            this.CobrosConsumos = new List<TEMP_CobroConsumo_DTO>();
            this.Devoluciones = new List<TEMP_Devoluciones_DTO>();
            this.Envases = new List<TEMP_Envases_DTO>();
            this.FirmasRemitos =new List<FirmaRemitoMobile_DTO>();
            this.Cheques =new List<Cheque_DTO>();
            this.Depositos =new List<Deposito_DTO>();
            this.ComprobantesFisicos =new List<TEMP_ComprobanteFisicoUtilizado_DTO>();
        }
        public long id { get; set; }
        public int cliente_id { get; set; }
        public long hojaDeRuta_id { get; set; }
        public decimal montoCobroConsumos { get; set; }
        public string nroReciboCobroConsumos { get; set; }
        public DateTime fechaHora { get; set; }
        public string altitud { get; set; }
        public string longitud { get; set; }
        /// <summary>
        /// The es* flags are independent booleans, and nothing in this class stops several from
        /// being true together, for example esVentaEntrega and esCobroFacturas.
        /// </summary>
        public bool esVisitado { get; set; }
        public bool esVentaEntrega { get; set; }
        public bool esCobroConsumos { get; set; }
        public bool esCobroFacturas { get; set; }
        public bool esEnvases { get; set; }
        public bool esDevoluciones { get; set; }
        public bool esAusente { get; set; }

        public long? clienteXHojaDeRuta_id { get; set; }
        public bool esVentaExtra { get; set; }
        public string mensajeProcesoCierre { get; set; }
        public bool liquidada { get; set; }
        public decimal montoCobroACuenta { get; set; }
        /// <summary>
        /// formaDePago_ids and the formaDePago property below are stored separately, and nothing
        /// here keeps them in step.
        /// </summary>
        public int? formaDePago_ids { get; set; }

        public long? cheque_id { get; set; }
        public long? deposito_id { get; set; }
        public FormasDePago formaDePago { get; set; }

        /// <summary>
        /// These two are plain int, so an unset value reads as 0, unlike the nullable cheque_id and
        /// deposito_id above.
        /// </summary>
        public int chequeMobile_id { get; set; }
        public int depositoMobile_id { get; set; }
        public bool esVentaMovil { get; set; }
        public bool esDescartada { get; set; }
        public bool fueEditada { get; set; }
        /// <summary>
        /// Nullable, and sits beside fueEditada, but the class does not require one to be set when
        /// the other is.
        /// </summary>
        public long? ventaTemporalEditada_id { get; set; }
        public string relevamientoLatitud { get; set; }
        public string relevamientoLongitud { get; set; }
        public bool facturarVenta { get; set; }
        public OrigenesDeTransaccionesTemporales origenDeTransaccion { get; set; }

        public List<TEMP_ArticulosXVentasEntregas_DTO> ArticulosEntregados { get; set; }
        public List<TEMP_CobrosFacturas_DTO> CobrosFacturas { get; set; }
        public List<TEMP_CobroConsumo_DTO> CobrosConsumos { get; set; }
        public List<TEMP_Devoluciones_DTO> Devoluciones { get; set; }
        public List<TEMP_Envases_DTO> Envases { get; set; }
        public List<FirmaRemitoMobile_DTO> FirmasRemitos { get; set; }
        public List<Cheque_DTO> Cheques { get; set; }
        public List<Deposito_DTO> Depositos { get; set; }
        public List<TEMP_ComprobanteFisicoUtilizado_DTO> ComprobantesFisicos { get; set; }
        /// <summary>
        /// FacturaGenerada is not created in the constructor, so it stays null unless assigned.
        /// FacturaGeneradaMensaje is a separate string.
        /// </summary>
        public Factura_DTO FacturaGenerada { get; set; }

        public string FacturaGeneradaMensaje { get; set; }
    }
}

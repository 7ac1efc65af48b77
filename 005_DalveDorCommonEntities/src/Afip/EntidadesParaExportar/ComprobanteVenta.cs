namespace DalveDor.Common.Entities.Afip.EntidadesParaExportar
{
    /// <summary>
    /// One fixed-width export row per voucher range; each attribute gives field order, width, pad
    /// char and alignment flag, so field order and widths must not be changed independently.
    /// </summary>
    public class ComprobanteVenta
    {

        /// <summary>
        /// Eight characters, space padded; the date text must already be formatted to fit the
        /// width.
        /// </summary>
        [ExportToTextFile(1, 8, ' ', false, false)]
        public string FechaDeComprobante {get; set;}

        /// <summary>
        /// 1 -> Facturas A
        /// 2 -> Notas de Débito A
        /// 3 -> Notas de Crédito A
        /// 6 -> Facturas B
        /// 7 -> Notas de Débito B
        /// 8 -> Notas de Crédito B
        /// 11 -> Facturas C
        /// 12 -> Notas de Débito C
        /// 13 -> Notas de Crédito C
        /// 51 -> Facturas M
        /// 52 -> Notas de Débito M
        /// 53 -> Notas de Crédito M
        /// 1001 -> REMITOS EMPRESA
        /// 1002 -> RECIBOS EMPRESA
        /// 2001 -> REMITOS FAMILIA
        /// 2002 -> RECIBOS FAMILIA
        /// </summary>
        [ExportToTextFile(2, 3, '0', true, false)]
        public int TipoDeComprobante { get; set; }
        [ExportToTextFile(3, 5, '0', true, false)]
        public string PuntoDeVenta { get; set; }
        /// <summary>
        /// Desde and Hasta bound a range of voucher numbers; both are zero padded to twenty digits.
        /// </summary>
        [ExportToTextFile(4, 20, '0', true, false)]
        public long NumeroDeComprobanteDesde { get; set; }
        [ExportToTextFile(5, 20, '0', true, false)]
        public long NumeroDeComprobanteHasta { get; set; }

        /// <summary>
        /// 80 -> CUIT
        /// 86 -> CUIL
        /// 87 -> CDI
        /// 89 -> LE
        /// 90 -> LC
        /// 94 -> PASAPORTE
        /// 96 -> DNI
        /// 99 -> Otros
        /// </summary>
        [ExportToTextFile(6, 2, '0', true, false)]
        public int IdTipoDocumentoComprador { get; set; }
        [ExportToTextFile(7, 20, '0', true, false)]
        public string NumeroDeDocumentoComprador { get; set; }
        [ExportToTextFile(8, 30, ' ', false, false)]
        public string RazonSocial { get; set; }
        /// <summary>
        /// Amounts are strings so the caller controls their formatting; each is zero padded to
        /// fifteen characters.
        /// </summary>
        [ExportToTextFile(9, 15, '0', true, false)]
        public string ImporteTotal { get; set; }
        [ExportToTextFile(10, 15, '0', true, false)]
        public string ImporteTotalConceptosNoGravados { get; set; }
        [ExportToTextFile(11, 15, '0', true, false)]
        public string PercepcionNoCategorizados { get; set; }
        [ExportToTextFile(12, 15, '0', true, false)]
        public string ImporteDeOperacionesExcentas { get; set; }
        [ExportToTextFile(13, 15, '0', true, false)]
        public string ImporteDePercepcionesOPagosACuentaImpNacional { get; set; }
        [ExportToTextFile(14, 15, '0', true, false)]
        public string ImporteDePercepcionesDeIngresosBrutos { get; set; }
        [ExportToTextFile(15, 15, '0', true, false)]
        public string ImporteDePercepcionesDeImpuestosMunicipales { get; set; }
        [ExportToTextFile(16, 15, '0', true, false)]
        public string ImporteImpuestosInternos { get; set; }
        /// <summary>
        /// Three character currency code, zero padded.
        /// </summary>
        [ExportToTextFile(17, 3, '0', true, false)]
        public string CodigoDeMoneda { get; set; }
        [ExportToTextFile(18, 10, '0', true, false)]
        public string TipoDeCambio { get; set; }
        /// <summary>
        /// Width one with space padding holds only a single digit count.
        /// </summary>
        [ExportToTextFile(19, 1, ' ', false, false)]
        public int CantidadDeAlicuotasIva { get; set; }
        [ExportToTextFile(20, 1, ' ', false, false)]
        public string CodigoDeOperacion { get; set; }

        //SE PONE EN CERO O CUALQUIER COMPLETITUD SI NO TIENE OTROS TRIBUTOS
        [ExportToTextFile(21, 15, '0', true, false)]
        public string OtrosTributos { get; set; }

        /// <summary>
        /// SE DEJA EN BLANCO SI NO TIENE
        /// </summary>
        [ExportToTextFile(22, 8, ' ', false, false)]
        public string FechaDeVencimiento { get; set; }
    

    }
}

/*
 * Shapes a fiscal receipts book for a period: company header data, one RepComprobantesFiscalesItem
 * per receipt, subtotals per condicionIva and a grand total. Only the total rows compute anything,
 * namely two read-only percentages of neto. Totals agree with items only if the producer sums
 * them.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes {
    public class RepComprobantesFiscales {
        public string razonSocialEmpresa { get; set; }
        public string condicionIvaEmpresa { get; set; }
        public string cuitEmpresa { get; set; }
        public string periodo { get; set; }
        public string libro { get; set; }
        public string folio { get; set; }
        public List<RepComprobantesFiscalesItem> items { get; set; }
        public List<RepComprobantesFiscalesTotal> totales { get; set; }
        public RepComprobantesFiscalesTotal total { get; set; }
    }

    public class RepComprobantesFiscalesItem {
        public DateTime fechaComprobante { get; set; }
        public string razonSocial { get; set; }
        public int? tipoDeDocumentoAfip { get; set; }
        public string documento { get; set; }
        public string condicionIva { get; set; }
        public int tipoCobrobanteAfip { get; set; }
        public string nroComprobante { get; set; }
        public string tipoComprobante { get; set; }
        public decimal totalComprobante { get; set; }
        public decimal otrosImpuestos { get; set; }
        public decimal gravado { get; set; }
        public decimal iva { get; set; }
        public decimal excento { get; set; }
    }

    public class RepComprobantesFiscalesTotal
    {
        public string condicionIva { get; set; } 
        public decimal excento { get; set; }
        public decimal neto { get; set; }
        public decimal iva { get; set; }
        public decimal gravado { get; set; }
        public decimal total { get; set; }
        /// <summary>
        /// Divides gravado by neto, rounds to two decimals, then multiplies by 100, so the result
        /// is always a whole percentage. For example, 1000 / 1210 = 0.8264… rounds to 0.83 and
        /// returns 83.00. Math.Round on decimal uses banker's rounding, so 0.825 becomes 0.82. A
        /// neto of zero returns 0 instead of throwing DivideByZeroException.
        /// </summary>
        public decimal porcentajeGravado
        {
            get
            {
                if (this.neto == 0) return 0;
                return Math.Round(this.gravado / this.neto, 2) * 100;
            }
            
        }
        /// <summary>
        /// Same rounding applied to excento: 210 / 1210 = 0.1735… gives 17.00.
        /// </summary>
        public decimal porcentajeExcento
        {
            get
            {
                if (this.neto == 0) return 0;
                return Math.Round(this.excento / this.neto, 2) * 100;
            }

        }
    } 
}

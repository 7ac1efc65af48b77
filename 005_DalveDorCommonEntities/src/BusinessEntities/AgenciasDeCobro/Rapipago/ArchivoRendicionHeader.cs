namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    /// <summary>
    /// Settlement file header. Its widths also add up to 400: 112 characters of data plus 288 of
    /// padding. Each field must keep its length and order to stay aligned.
    /// </summary>
    public class ArchivoRendicionHeader
    {
        [ReadFromTextFile(Order = 1, Length = 17)]
        public string CódigoDeOrganismo { get; set; }

        [ReadFromTextFile(Order = 2, Length = 5)]
        public string NumeroDeRendicion { get; set; }

        [ReadFromTextFile(Order = 3, Length = 1)]
        public string TipoDeRegistro { get; set; }

        [ReadFromTextFile(Order = 4, Length = 19)]
        public string IdentificacionDelRegistro { get; set; }

        [ReadFromTextFile(Order = 5, Length = 1)]        //NumeroDeSecuencia - (QTYPE=N(1))-Por convención="1"
        public string NumeroDeSecuenciaDelRegistro { get; set; }

        [ReadFromTextFile(Order = 6, Length = 8)]
        public string FechaDeRendición { get; set; }

        [ReadFromTextFile(Order = 7, Length = 30)]
        public string RazonSocialDeEmpresa { get; set; }

        /// <summary>
        /// From here to DV_CBU_Bloque_2, the fields carry the collecting bank account, split into
        /// CBU blocks with one check digit per block.
        /// </summary>
        [ReadFromTextFile(Order = 8, Length = 4)]               //CodigoPais - (QTYPE=N(4))-Inicio Bloque Datos Bancarios-Por convención="0032" 
        public string CodigoDePaisCuentaRecaudadora { get; set; }

        /// <summary>
        /// A single digit, so only the codes 0 to 9 fit. The existing comment lists 0 for pesos and
        /// 1 for US dollars.
        /// </summary>
        [ReadFromTextFile(Order = 9, Length = 1)]               //CodigoMoneda - (QTYPE=N(1))-Por convención="0" Pesos corientes Argentina, "1" Dolares USA
        public int CodigoDeMonedaEnPaisCuentaRecaudadora { get; set; }

        [ReadFromTextFile(Order = 10, Length = 4)]              //EntidadIFEmpresa - (QTYPE=N(4))-Por convención="0014"/Corresponde al NroBanco
        public int CodigoEntidadCuentaRecaudadora { get; set; }

        [ReadFromTextFile(Order = 11, Length = 4)]              //SucursalAcreditacion - (QTYPE=N(4))-Corresponde al NroSucursal
        public int CodigoSucursal { get; set; }

        //Digito verificador bloque 1 del CBU
        [ReadFromTextFile(Order = 12, Length = 1)]              //(QTYPE=N(1)) - Por convención= "0"
        public int DV_CBU_Bloque_1 { get; set; }

        [ReadFromTextFile(Order = 13, Length = 3)]              //FijoCBU2 - (QTYPE=N(3))-Por convención = "005"
        public int FijoCBU2 { get; set; }

        [ReadFromTextFile(Order = 14, Length = 1)]              //TipoCuenta - (QTYPE=N(1))-Por convención = "0"
        public int TipoCuentaRecaudadora { get; set; }

        [ReadFromTextFile(Order = 15, Length = 1)]              //Moneda - (QTYPE=N(1))-Por convención = "0"
        public int MonedaCuentaRecaudadora { get; set; }

        /// <summary>
        /// Kept as a string because it is declared X(11), alphanumeric, unlike the numeric N fields
        /// around it.
        /// </summary>
        [ReadFromTextFile(Order = 16, Length = 11)]             //CuentaBanco - (QTYPE=X(11))-Se pone el NroCuenta
        public string NumeroCuentaRecaudadora { get; set; }

        //Digito verificador bloque 2 del CBU
        [ReadFromTextFile(Order = 17, Length = 1)]              //Dígito de control  - (QTYPE=N(1)) - Por convención= "0" sino es para la empresa.
        public int DV_CBU_Bloque_2 { get; set; }

        [ReadFromTextFile(Order = 18, Length = 288)]              //Completa con blancos hasta uso futuro
        public string Relleno { get; set; }
    }
}

/*
 * Holds one agency identifier as a readable, writable 32-bit integer property.
 */
using System;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class Importacion{
        public Int32 idAgencia
        {
            get;
            set;
        }
    }
}

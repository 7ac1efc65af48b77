/*
 * Links a spare-part article and its quantity to one yard control record.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class RepuestoXControlDePlayaDTO 
    {
        public long id { get; set; }
        public long controlDePlaya_id { get; set; }
        public int articuloRepuesto_id { get; set; }
        public int cantidad { get; set; }
    }
}

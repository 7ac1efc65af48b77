namespace DalveDor.FrontEnd.WebCore
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class DalveDor_db_frontend_web : DbContext
    {
        /// <summary>
        /// Takes its connection string from the config entry named DalveDor_db_frontend_web,
        /// not from a literal string.
        /// </summary>
        public DalveDor_db_frontend_web()
            : base("name=DalveDor_db_frontend_web")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<OpcionesMenu> OpcionesMenus { get; set; }
        public DbSet<OpcionesMenuXRol> OpcionesMenuXRols { get; set; }
        public DbSet<VIEW_OpcionesMenuXRol> VIEW_OpcionesMenuXRol { get; set; }
        public DbSet<Role> Roles { get; set; }
    }
}

/*
 * Entity Framework database-first context for the security database, opened through the connection
 * string named DalveDor_db_security. It exposes the tables and views as sets and wraps two
 * database functions: IniciarSesion, which receives credentials and a caller-made token, and
 * ObtenerSesionActiva, which returns the session rows for a token.
 */
namespace DalveDor.BackEnd.Security
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    
    public class DalveDor_db_security : DbContext
    {
        public DalveDor_db_security()
            : base("name=DalveDor_db_security")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here means the model must come from the mapping named in the connection
            // string, so building this context code-first fails at model creation.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Role> Roles { get; set; }
        public DbSet<RolesXUsuario> RolesXUsuarios { get; set; }
        public DbSet<Sesione> Sesiones { get; set; }
        public DbSet<Usuario> Usuarios { get; set; }
        public DbSet<VIEW_RolesXSesion> VIEW_RolesXSesion { get; set; }
        public DbSet<VIEW_SesionesActivas> VIEW_SesionesActivas { get; set; }
        public DbSet<VIEW_UsuariosXRoles> VIEW_UsuariosXRoles { get; set; }
        public DbSet<VIEW_OpcionesMenuXRol> VIEW_OpcionesMenuXRol { get; set; }
        public DbSet<VIEW_Usuarios> VIEW_Usuarios { get; set; }
    
        public virtual int IniciarSesion(string username, string password, ObjectParameter tokenValido)
        {
            // A null argument becomes a string-typed parameter with no value, so the function
            // receives a database null instead of the call failing.
            var usernameParameter = username != null ?
                new ObjectParameter("username", username) :
                new ObjectParameter("username", typeof(string));
    
            var passwordParameter = password != null ?
                new ObjectParameter("password", password) :
                new ObjectParameter("password", typeof(string));
    
            // The int is the function's result as reported by ExecuteFunction for an import with
            // no result set; SecurityProvider reads 0 as rejected credentials.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("IniciarSesion", usernameParameter, passwordParameter, tokenValido);
        }
    
        public virtual ObjectResult<ObtenerSesionActiva_Result> ObtenerSesionActiva(string token)
        {
            var tokenParameter = token != null ?
                new ObjectParameter("token", token) :
                new ObjectParameter("token", typeof(string));
    
            // The returned ObjectResult can be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ObtenerSesionActiva_Result>("ObtenerSesionActiva", tokenParameter);
        }
    }
}

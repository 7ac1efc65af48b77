using System;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using Dapper;

namespace DalveDor.BackEnd.DataRepository
{
    /// <summary>
    /// The program's one SQLite database, named by the connection string DalveDor_db. Its schema and seed
    /// data are the embedded scripts Sql/Schema.sql and Sql/Seed.sql.
    /// </summary>
    public static class BaseDeDatos
    {
        public const string NOMBRE_CONEXION = "DalveDor_db";

        static BaseDeDatos()
        {
            // A SQLite column computed in a view has no declared type: each row's value comes with its own (NULL, INTEGER
            // or REAL), while Dapper reads every row as the first one came. Numbers are converted to the DTO's type, and so are
            // dates, which such a column gives as text.
            SqlMapper.AddTypeHandler(new Conversion<int>());
            SqlMapper.AddTypeHandler(new Conversion<long>());
            SqlMapper.AddTypeHandler(new Conversion<decimal>());
            SqlMapper.AddTypeHandler(new Conversion<double>());
            SqlMapper.AddTypeHandler(new Conversion<bool>());
            SqlMapper.AddTypeHandler(new Conversion<DateTime>());
        }

        private class Conversion<T> : SqlMapper.TypeHandler<T>
        {
            public override T Parse(object value)
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }

            public override void SetValue(IDbDataParameter parameter, T value)
            {
                parameter.Value = value;
            }
        }

        private static readonly Lazy<string> cadenaDeConexion =
            new Lazy<string>(() => ConfigurationManager.ConnectionStrings[NOMBRE_CONEXION].ConnectionString);

        public static string CadenaDeConexion
        {
            get { return cadenaDeConexion.Value; }
        }

        /// <summary>
        /// Path of the database file, with |DataDirectory| resolved as SQLite resolves it.
        /// </summary>
        public static string RutaDelArchivo
        {
            get
            {
                var ruta = new SQLiteConnectionStringBuilder(CadenaDeConexion).DataSource;
                var carpeta = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
                return ruta.Replace("|DataDirectory|", carpeta.TrimEnd('/', '\\') + Path.DirectorySeparatorChar);
            }
        }

        public static SQLiteConnection AbrirConexion()
        {
            var conexion = new SQLiteConnection(CadenaDeConexion);
            conexion.Open();
            return conexion;
        }

        /// <summary>
        /// Creates the database from the schema and the seed data when its file does not exist.
        /// </summary>
        public static void CrearSiNoExiste()
        {
            var ruta = RutaDelArchivo;
            if (File.Exists(ruta))
                return;

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ruta)));
            using (var conexion = AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                foreach (var script in new[] { "Schema.sql", "Seed.sql" })
                {
                    using (var comando = new SQLiteCommand(LeerScript(script), conexion, transaccion))
                    {
                        comando.ExecuteNonQuery();
                    }
                }
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Creates the handheld's template database (the embedded script Sql/Movil.sql) at ruta when it does not exist.
        /// </summary>
        public static void CrearBaseDeDatosMovilSiNoExiste(string ruta)
        {
            if (File.Exists(ruta))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(ruta));
            using (var conexion = new SQLiteConnection("Data Source=" + ruta + ";Version=3;"))
            {
                conexion.Open();
                using (var comando = new SQLiteCommand(LeerScript("Movil.sql"), conexion))
                {
                    comando.ExecuteNonQuery();
                }
            }
        }

        private static string LeerScript(string nombre)
        {
            using (var stream = typeof(BaseDeDatos).Assembly.GetManifestResourceStream(nombre))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

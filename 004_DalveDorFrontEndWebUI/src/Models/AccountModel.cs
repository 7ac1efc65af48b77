/*
 * Defines the Entity Framework context and entity that the membership initializer uses for user
 * profiles, plus two small view models for the main menu and its option items.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;
using System.Web.Security;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models
{
    public class UsersContext : DbContext
    {
        /// <summary>
        /// Uses "DefaultConnection", the same name passed to WebSecurity, so both work on one
        /// database.
        /// </summary>
        public UsersContext()
            : base("DefaultConnection")
        {
        }

        public DbSet<UserProfile> UserProfiles { get; set; }
    }

    /// <summary>
    /// The table name must stay equal to the "UserProfile" string given to
    /// InitializeDatabaseConnection.
    /// </summary>
    [Table("UserProfile")]
    public class UserProfile
    {
        [Key]
        public int UserId { get; set; }
        public string UserName { get; set; }
    }

    public class MainMenu_Model
    {
        public List<OpcionDeMenuDto> OpcionesMenu { get; set; }

        public string CodigoOpcionSeleccionado { get; set; }

        public MainMenu_Model()
        {
            // Starts as an empty string rather than null. OpcionesMenu is not created here and
            // stays null until assigned.
            this.CodigoOpcionSeleccionado = "";
        }
    }

    public class OptionItem_Model
    {
        public string id { get; set; }

        public string text { get; set; }

        public string attributes { get; set; }
    }
}

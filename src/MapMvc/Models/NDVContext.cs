/*
 * Entity Framework DbContext that exposes one DbSet for each table of the NDV model, from areas
 * and census counts to users, posts and scenarios. The mapping comes from the model named in the
 * NDVEntities connection string, not from code conventions, so every query and save goes through
 * that configured model.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class NDVEntities : DbContext
    {
        /// <summary>
        /// "name=NDVEntities" makes EF look up that connection string in the config file. If the
        /// string is missing, creating the context fails rather than falling back to a default
        /// database.
        /// </summary>
        public NDVEntities()
            : base("name=NDVEntities")
        {
        }
    
        /// <summary>
        /// Throwing UnintentionalCodeFirstException stops EF from building the model by Code First
        /// conventions. This method runs only when the connection string lacks model metadata, so a
        /// wrong configuration fails at once instead of silently producing a different mapping.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// DbContext fills these DbSet properties itself when it is constructed, so callers never
        /// need the setters. Dispose a context after use, because it holds a connection and tracks
        /// the entities it has loaded.
        /// </summary>
        public DbSet<Area> Areas { get; set; }
        public DbSet<Attribute> Attributes { get; set; }
        public DbSet<Attribute_Info> Attribute_Info { get; set; }
        public DbSet<Coment> Coments { get; set; }
        public DbSet<DbfToNDV> DbfToNDVs { get; set; }
        public DbSet<District> Districts { get; set; }
        public DbSet<Education_Fields> Education_Fields { get; set; }
        public DbSet<Eucation> Eucations { get; set; }
        public DbSet<File> Files { get; set; }
        public DbSet<Literacy> Literacies { get; set; }
        public DbSet<Location> Locations { get; set; }
        public DbSet<Mother_Language> Mother_Language { get; set; }
        public DbSet<Multi_Value> Multi_Value { get; set; }
        public DbSet<New_People_Data> New_People_Data { get; set; }
        public DbSet<Population> Populations { get; set; }
        public DbSet<Post> Posts { get; set; }
        public DbSet<Problem_Post> Problem_Post { get; set; }
        public DbSet<Province> Provinces { get; set; }
        public DbSet<Read_Holly_Book> Read_Holly_Book { get; set; }
        public DbSet<Scenerio> Scenerios { get; set; }
        public DbSet<Sub_Attribute> Sub_Attribute { get; set; }
        public DbSet<Tehsil> Tehsils { get; set; }
        public DbSet<Town> Towns { get; set; }
        public DbSet<Union_Council> Union_Council { get; set; }
        public DbSet<User_Info> User_Info { get; set; }
        public DbSet<UserMessage> UserMessages { get; set; }
        public DbSet<Value> Values { get; set; }
        public DbSet<Verification> Verifications { get; set; }
        public DbSet<New_Place_Data> New_Place_Data { get; set; }
    }
}

/*
 * Defines the context that exposes the three entity sets and applies the fluent configurations
 * when the model is built. Also defines an initializer that rebuilds and seeds the database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using EFFirstSample.Config;

namespace EFFirstSample
{
    public class MyContext : DbContext
    {
        public DbSet<Person> Persons { get; set; }
        public DbSet<Project> Projects { get; set; }
        public DbSet<Task> Tasks { get; set; }


        /// <summary>
        /// EFSample is passed to DbContext as the name of a connection string or of the database.
        /// </summary>
        public MyContext() : base("EFSample") { }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // These registrations are read once, when the model is first built, so later changes
            // to the configuration classes only take effect on a new model.
            modelBuilder.Configurations.Add(new TaskConfiguration());
            modelBuilder.Configurations.Add(new ProjectConfiguration());
            modelBuilder.Configurations.Add(new PersonConfiguration());
        }
    }


    /// <summary>
    /// Drops and recreates the database whenever the model no longer matches it, then runs Seed
    /// against the new database.
    /// </summary>
    public class EfInitializer : DropCreateDatabaseIfModelChanges<MyContext>
    {

        protected override void Seed(MyContext context)
        {
            var persons = new List<Person>
            {
                new Person{ LastName = "Smith", FirstName = "John", BirthDate = DateTime.Now.AddDays(-1080)}, 
                new Person{ LastName = "Doe", FirstName = "James", BirthDate = DateTime.Now.AddDays(-1070)},
            };

            persons.ForEach(p => context.Persons.Add(p));

            var projects = new List<Project>
            {
                new Project{ Name = "Project 1", Manager = persons[0]}, 
                new Project{ Name = "Project 2", Manager = persons[0]}, 
                new Project{ Name = "Project 3", Manager = persons[1]}, 
            };

            projects.ForEach(p => context.Projects.Add(p));

            // A single SaveChanges inserts the persons before the projects, so their generated
            // keys can fill each project's ManagerId.
            context.SaveChanges();
        }

    }
}

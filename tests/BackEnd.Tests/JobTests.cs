/*
 * Runs the sample's model against a database file rebuilt per test: Fresh installs EfInitializer,
 * deletes the database and returns a new context, which creates and seeds it on its first query.
 * The tests check the seed, the entry point, validation, column mapping and deletes. All four
 * share one file and the static initializer setting, so each starts with Fresh.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using Xunit;

namespace EFFirstSample.Tests
{
    public class JobTests
    {
        /// <summary>
        /// Delete runs on a throwaway context so the returned one has not yet touched the database.
        /// </summary>
        private static MyContext Fresh()
        {
            Database.SetInitializer(new EfInitializer());
            using (var context = new MyContext())
            {
                context.Database.Delete();
            }
            return new MyContext();
        }

        [Fact]
        public void StartSavesClaireAfterTheSeededPersons()
        {
            // Only the deletion is wanted: the context is disposed unused and the initializer
            // cleared, so the entry point starts from a missing database with no initializer set
            // by this test.
            Fresh().Dispose();
            Database.SetInitializer<MyContext>(null);
            var output = new StringWriter();
            // Empty input makes console reads hit end of input at once instead of waiting, and the
            // exact match below means the program writes no line break.
            Console.SetIn(new StringReader(""));
            Console.SetOut(output);
            typeof(MyContext).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

            Assert.Equal("Person saved !", output.ToString());
            using (var context = new MyContext())
            {
                Assert.Equal(new[] { "Smith", "Doe", "Dupont" }, context.Persons.OrderBy(p => p.PersonId).Select(p => p.LastName));
            }
        }

        [Fact]
        public void SetUpSeedsANewDatabaseOnlyAndKeepsRows()
        {
            using (var context = Fresh())
            {
                Assert.Equal(
                    new[] { "Project 1 Smith", "Project 2 Smith", "Project 3 Doe" },
                    context.Projects.OrderBy(p => p.ProjectId).Select(p => p.Name + " " + p.Manager.LastName));
                Assert.Equal(2, context.Persons.Count());
                context.Persons.Add(new Person { LastName = "Kept", BirthDate = DateTime.Now });
                context.SaveChanges();
            }
            using (var context = new MyContext())
            {
                // Forcing the initializer on the existing database with the extra row still gives
                // 3 persons and 3 projects, so it neither recreates nor reseeds.
                context.Database.Initialize(true);
                Assert.Equal(3, context.Persons.Count());
                Assert.Equal(3, context.Projects.Count());
            }
        }

        [Fact]
        public void ModelRefusesProjectsAndTasksThatBreakItsRules()
        {
            using (var context = Fresh())
            {
                var smith = context.Persons.First();
                context.Projects.Add(new Project { Name = "", Manager = smith });
                Assert.Throws<DbEntityValidationException>(() => context.SaveChanges());
            }
            using (var context = new MyContext())
            {
                context.Tasks.Add(new Task { AssignedTo = context.Persons.First(), Project = context.Projects.First() });
                // The task has no Title and is rejected before any SQL runs, like the empty
                // project name above.
                Assert.Throws<DbEntityValidationException>(() => context.SaveChanges());
            }
            using (var context = new MyContext())
            {
                context.Projects.Add(new Project { Name = "No manager" });
                // With no manager the project passes validation, so the failure comes from the
                // database during the save.
                Assert.Throws<DbUpdateException>(() => context.SaveChanges());
            }
        }

        [Fact]
        public void ModelMapsBirthAndKeepsAProjectWithTasks()
        {
            using (var context = Fresh())
            {
                var smith = context.Persons.First();
                // Raw SQL on table People, column Birth, shows where Persons and BirthDate are
                // stored.
                Assert.Equal(smith.BirthDate, context.Database.SqlQuery<DateTime>("SELECT Birth FROM People ORDER BY PersonId").First());
                context.Tasks.Add(new Task { Title = "Plan", AssignedTo = smith, Project = context.Projects.First() });
                context.SaveChanges();
            }
            using (var context = new MyContext())
            {
                var task = context.Projects.Include(p => p.Tasks.Select(t => t.AssignedTo)).First().Tasks.Single();
                Assert.Equal("Plan Smith", task.Title + " " + task.AssignedTo.LastName);
            }
            using (var context = new MyContext())
            {
                context.Projects.Remove(context.Projects.First());
                // The project's task is not loaded in this context, so the delete reaches the
                // database, whose foreign key refuses it; removing the tasks first lets it
                // through.
                Assert.Throws<DbUpdateException>(() => context.SaveChanges());
            }
            using (var context = new MyContext())
            {
                context.Tasks.RemoveRange(context.Tasks);
                context.Projects.Remove(context.Projects.First());
                context.SaveChanges();
                Assert.Equal(2, context.Projects.Count());
            }
        }
    }
}

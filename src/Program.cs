/*
 * Registers the seeding initializer, saves one new person through a fresh context, then waits for
 * input.
 */
using System;
using System.Data.Entity;

namespace EFFirstSample
{
    class Program
    {
        static void Main(string[] args)
        {
            // Must run before the first context is used, because the initializer is applied on
            // first database access.
            Database.SetInitializer(new EfInitializer());

            Person p = new Person
            {
                FirstName = "Claire",
                LastName = "Dupont",
                BirthDate = DateTime.Now
            };

            // Nous appelons un Context Avec l'opérateur using
            using (var ctx = new MyContext())
            {
                ctx.Persons.Add(p);
                ctx.SaveChanges();
            }
            Console.Write("Person saved !");
            // Keeps the console open until a line is entered.
            Console.ReadLine();
        }
    }
}

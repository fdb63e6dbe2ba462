/*
 * Plain entity for a person, whose key is PersonId by naming convention.
 */
using System;

namespace EFFirstSample
{
    public class Person
    {
        public int PersonId { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// Stored in the Birth column.
        /// </summary>
        public DateTime BirthDate { get; set; }
    }
}

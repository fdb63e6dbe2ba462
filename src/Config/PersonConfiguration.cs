/*
 * Maps the Person BirthDate property to a database column named Birth instead of the property's
 * own name.
 */
namespace EFFirstSample.Config
{
    using System.Data.Entity.ModelConfiguration;

    public class PersonConfiguration : EntityTypeConfiguration<Person>
    {
        public PersonConfiguration()
        {
            this.Property(p => p.BirthDate)
                .HasColumnName("Birth");
        }
    }
}

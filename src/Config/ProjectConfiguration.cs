/*
 * Fluent rules for Project: Name becomes a required column of at most 255 characters, and every
 * project must have a Manager.
 */
namespace EFFirstSample.Config
{
    using System.Data.Entity.ModelConfiguration;

    public class ProjectConfiguration : EntityTypeConfiguration<Project>
    {
        public ProjectConfiguration()
        {
            this.Property(p => p.Name)
                .HasMaxLength(255)
                .IsRequired();

            this.HasRequired( p => p.Manager );

        }
    }
}

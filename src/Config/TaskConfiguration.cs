/*
 * Fluent rules for Task: a required Title of at most 255 characters, a required AssignedTo person,
 * and a required Project.
 */
namespace EFFirstSample.Config
{
    using System.Data.Entity.ModelConfiguration;

    public class TaskConfiguration : EntityTypeConfiguration<Task>
    {

        public TaskConfiguration()
        {
            this.Property(t => t.Title).IsRequired().HasMaxLength(255);

            this.HasRequired(t => t.AssignedTo);

            // ProjectId links each task to its project's Tasks list, and deleting a project does
            // not cascade to its tasks.
            this.HasRequired(t => t.Project)
                .WithMany(p => p.Tasks)
                .HasForeignKey(t => t.ProjectId)
                .WillCascadeOnDelete(false); 


        }
    }

}

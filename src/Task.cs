/*
 * Task entity tying a title and description to an assigned person and a project.
 */
using System.Data.Entity.ModelConfiguration;

namespace EFFirstSample
{
    public class Task
    {

        public int TaskId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int PersonId { get; set; }
        public Person AssignedTo { get; set; }
        /// <summary>
        /// Foreign key for Project, as declared in TaskConfiguration.
        /// </summary>
        public int ProjectId { get; set; }
        public Project Project { get; set; }

    }


}

/*
 * Project entity whose Name limits and Manager link are declared both here as annotations and in
 * ProjectConfiguration.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EFFirstSample
{
    public class Project
    {

        public int ProjectId { get; set; }
        [Required]
        [MaxLength(255)]
        public string Name { get; set; }
        public int ManagerId { get; set; }
        /// <summary>
        /// Ties Manager to ManagerId, so assigning Manager alone fills ManagerId on save.
        /// </summary>
        [ForeignKey("ManagerId")]
        public Person Manager { get; set; }
        /// <summary>
        /// Inverse side of Task.Project; it stays null unless it is assigned or loaded.
        /// </summary>
        public List<Task> Tasks { get; set; }

    }
}

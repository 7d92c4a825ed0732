/*
 * Entity for an uploaded file record, with its location and type strings, the owning User_Info,
 * and the Posts that reference it by File_ID. Posts starts as an empty set.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class File
    {
        public File()
        {
            this.Posts = new HashSet<Post>();
        }
    
        public int File_ID { get; set; }
        public Nullable<int> User_ID { get; set; }
        public string File_Location { get; set; }
        public string File_Type { get; set; }
    
        public virtual User_Info User_Info { get; set; }
        public virtual ICollection<Post> Posts { get; set; }
    }
}

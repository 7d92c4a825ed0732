/*
 * Entity that links a user to an uploaded File, along with the Verification rows recorded against
 * it. Verifications starts as an empty set, so entries can be added before the post is saved.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Post
    {
        public Post()
        {
            this.Verifications = new HashSet<Verification>();
        }
    
        public int Post_ID { get; set; }
        public Nullable<int> User_ID { get; set; }
        public Nullable<int> File_ID { get; set; }
    
        public virtual File File { get; set; }
        public virtual ICollection<Verification> Verifications { get; set; }
        public virtual User_Info User_Info { get; set; }
    }
}

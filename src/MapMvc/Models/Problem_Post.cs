/*
 * Entity for a user's problem report with like, dislike and report counts, a timestamp and its
 * Coments. User_ID is non-nullable here, so every problem post must belong to a user, unlike Post
 * and Coment.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Problem_Post
    {
        public Problem_Post()
        {
            this.Coments = new HashSet<Coment>();
        }
    
        public int Id { get; set; }
        public int User_ID { get; set; }
        public string Problem { get; set; }
        public Nullable<int> Like { get; set; }
        public Nullable<int> Dislike { get; set; }
        public Nullable<int> Report { get; set; }
        public Nullable<System.DateTime> Time { get; set; }
    
        public virtual ICollection<Coment> Coments { get; set; }
        public virtual User_Info User_Info { get; set; }
    }
}

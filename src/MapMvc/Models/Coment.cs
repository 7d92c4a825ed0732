/*
 * Entity for a comment on a Problem_Post by a User_Info, with its text, like, dislike and rating
 * counts, and the date and time kept in separate columns. Both foreign keys are nullable, so
 * either navigation can be null.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Coment
    {
        public int Coment_ID { get; set; }
        public Nullable<int> User_ID { get; set; }
        public Nullable<int> Post_ID { get; set; }
        public string Coment_Text { get; set; }
        public Nullable<int> Like { get; set; }
        public Nullable<int> Dislike { get; set; }
        public Nullable<int> Rating { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public Nullable<System.TimeSpan> Time { get; set; }
    
        public virtual User_Info User_Info { get; set; }
        public virtual Problem_Post Problem_Post { get; set; }
    }
}

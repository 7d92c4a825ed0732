/*
 * Entity row recording one user's dislike of one problem post, keyed by Id by Entity Framework
 * convention.
 */
namespace MapSuite_using_MVC.Models
{
    using System.Data.Entity;
    using System.ComponentModel.DataAnnotations.Schema;

    public class PostsDisliked
    {
        public int Id { get; set; }
        public int User_ID { get; set; }
        public int Post_ID { get; set; }
    
        /// <summary>
        /// Virtual, so Entity Framework proxies can lazy-load the linked post and user.
        /// </summary>
        public virtual Problem_Post Problem_Post { get; set; }
        public virtual User_Info User_Info { get; set; }
    }
}

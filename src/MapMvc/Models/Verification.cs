/*
 * Entity that records a verification of a Post, with Verified_By kept as a plain int id.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Verification
    {
        public int Verification_ID { get; set; }
        public Nullable<int> Post_ID { get; set; }
        public Nullable<int> Verified_By { get; set; }
    
        public virtual Post Post { get; set; }
    }
}

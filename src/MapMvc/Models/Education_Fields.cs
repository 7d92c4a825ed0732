/*
 * Entity that holds long counts per field of study for one Agr_Group value in one area. Each count
 * is nullable, so any sum must decide how to treat null rather than assume zero.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Education_Fields
    {
        public int Agr_Group { get; set; }
        public Nullable<int> Area_ID { get; set; }
        public Nullable<long> Engineering { get; set; }
        public Nullable<long> TIB_Health { get; set; }
        public Nullable<long> Law { get; set; }
        public Nullable<long> Agreculture { get; set; }
        public Nullable<long> Commercial_Business { get; set; }
        public Nullable<long> Teaching { get; set; }
        public Nullable<long> Religious_Education { get; set; }
        public Nullable<long> Others { get; set; }
    
        public virtual Area Area { get; set; }
    }
}

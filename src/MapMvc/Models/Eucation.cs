/*
 * Entity that holds nullable long counts per education level, from Below_Primary up to MA_MSc plus
 * Diploma and Others, for one Agr_Group value in one area. It links back to Area through Area_ID.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Eucation
    {
        public int Agr_Group { get; set; }
        public Nullable<int> Area_ID { get; set; }
        public Nullable<long> Below_Primary { get; set; }
        public Nullable<long> Primary { get; set; }
        public Nullable<long> Middle { get; set; }
        public Nullable<long> Matric { get; set; }
        public Nullable<long> Inter { get; set; }
        public Nullable<long> BA_BSc { get; set; }
        public Nullable<long> MA_MSc { get; set; }
        public Nullable<long> Diploma { get; set; }
        public Nullable<long> Others { get; set; }
    
        public virtual Area Area { get; set; }
    }
}

/*
 * Entity for a district with a name, an optional Province_ID and Occupied_Area, which is a string
 * here rather than the number that Tehsil uses.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class District
    {
        public int District_ID { get; set; }
        public string District_Name { get; set; }
        public string Occupied_Area { get; set; }
        public Nullable<int> Province_ID { get; set; }
    
        public virtual Province Province { get; set; }
    }
}

/*
 * Entity that ties a location id to optional province, district, tehsil and UC ids. Only Province
 * has a navigation property; the other ids are plain values.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Location
    {
        public int Location_ID { get; set; }
        public Nullable<int> Province_ID { get; set; }
        public Nullable<int> District_ID { get; set; }
        public Nullable<int> Tehsil_ID { get; set; }
        public Nullable<int> UC_ID { get; set; }
    
        public virtual Province Province { get; set; }
    }
}

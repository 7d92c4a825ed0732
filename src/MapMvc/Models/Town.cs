/*
 * Entity for a town with a name, a numeric occupied area and a parent Tehsil_ID, and no navigation
 * properties.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Town
    {
        public int Town_ID { get; set; }
        public string Town_Name { get; set; }
        public Nullable<double> Area_Occupied { get; set; }
        public Nullable<int> Tehsil_ID { get; set; }
    }
}

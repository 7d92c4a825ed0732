/*
 * Entity for a tehsil with a name, a district id and a numeric occupied area, and no navigation
 * properties.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Tehsil
    {
        public int Tehsil_ID { get; set; }
        public string Tehsil_Name { get; set; }
        public Nullable<int> District_ID { get; set; }
        public Nullable<double> Occupied_Area { get; set; }
    }
}

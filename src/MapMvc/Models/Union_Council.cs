/*
 * Entity for a union council with a name, a numeric area and a parent Town_ID, stored without
 * navigation properties.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Union_Council
    {
        public int UC_ID { get; set; }
        public string UC_Name { get; set; }
        public Nullable<double> Area_Occupied { get; set; }
        public Nullable<int> Town_ID { get; set; }
    }
}

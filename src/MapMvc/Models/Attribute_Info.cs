/*
 * Entity row that stores a Statistics string and an optional Date for a Location_ID and
 * Scenerio_ID pair, with no navigation properties.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Attribute_Info
    {
        public int ID { get; set; }
        public Nullable<int> Location_ID { get; set; }
        public Nullable<int> Scenerio_ID { get; set; }
        public string Statistics { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
    }
}

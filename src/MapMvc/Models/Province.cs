/*
 * Entity for a province with its name, area text, district count, and the District and Location
 * rows that reference it. No_of_Districts is stored on its own, so it can differ from the size of
 * Districts unless the two are kept in step.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Province
    {
        public Province()
        {
            this.Districts = new HashSet<District>();
            this.Locations = new HashSet<Location>();
        }
    
        public int Province_ID { get; set; }
        public string Province_Name { get; set; }
        public string Occupied_Area { get; set; }
        public Nullable<int> No_of_Districts { get; set; }
    
        public virtual ICollection<District> Districts { get; set; }
        public virtual ICollection<Location> Locations { get; set; }
    }
}

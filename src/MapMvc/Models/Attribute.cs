/*
 * Entity for a named attribute with an optional Flag and the Sub_Attribute rows that point back to
 * it through Attribute_ID.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Attribute
    {
        public Attribute()
        {
            this.Sub_Attribute = new HashSet<Sub_Attribute>();
        }
    
        public int Attribute_ID { get; set; }
        public string Attribute_Name { get; set; }
        public Nullable<int> Flag { get; set; }
    
        public virtual ICollection<Sub_Attribute> Sub_Attribute { get; set; }
    }
}

/*
 * Entity for a named sub-attribute that belongs to an Attribute through Attribute_ID.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Sub_Attribute
    {
        public int SubAttr_ID { get; set; }
        public string SubAttr_Name { get; set; }
        public Nullable<int> Attribute_ID { get; set; }
    
        public virtual Attribute Attribute { get; set; }
    }
}

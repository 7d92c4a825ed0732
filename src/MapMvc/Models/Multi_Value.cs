/*
 * Entity for a named long value attached to a Scenerio, held in that scenario's Multi_Value
 * collection.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Multi_Value
    {
        public int ID { get; set; }
        public Nullable<int> Scenerio_ID { get; set; }
        public string M_Attr_Name { get; set; }
        public Nullable<long> M_Attr_Value { get; set; }
    
        public virtual Scenerio Scenerio { get; set; }
    }
}

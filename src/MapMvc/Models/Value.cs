/*
 * Entity that stores an optional integer amount for an Attribute_ID, with no navigation
 * properties.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Value
    {
        public int Value_ID { get; set; }
        public Nullable<int> Attribute_ID { get; set; }
        public Nullable<int> ValueAmount { get; set; }
    }
}

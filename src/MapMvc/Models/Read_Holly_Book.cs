/*
 * Entity with can-read and cannot-read counts by sex for one Religion_ID in one area.
 * Religion_Name is a byte array, not a string, so callers receive raw bytes rather than text.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Read_Holly_Book
    {
        public int Religion_ID { get; set; }
        public byte[] Religion_Name { get; set; }
        public Nullable<int> Male_Can_Read { get; set; }
        public Nullable<int> Female_Can_Read { get; set; }
        public Nullable<int> Male_Cannot_Read { get; set; }
        public Nullable<int> Female_Cannot_Read { get; set; }
        public Nullable<int> Area_ID { get; set; }
    
        public virtual Area Area { get; set; }
    }
}

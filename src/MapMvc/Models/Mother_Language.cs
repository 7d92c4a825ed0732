/*
 * Entity with nullable long speaker counts per language for one Gender string in an area. Area_ID
 * is a non-nullable int here, unlike the nullable Area_ID in the other area tables.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Mother_Language
    {
        public string Gender { get; set; }
        public int Area_ID { get; set; }
        public Nullable<long> Urdu { get; set; }
        public Nullable<long> Punjabi { get; set; }
        public Nullable<long> Pushto { get; set; }
        public Nullable<long> Balochi { get; set; }
        public Nullable<long> Saraiki { get; set; }
        public Nullable<long> Others { get; set; }

        public virtual Area Area { get; set; }
    }
}

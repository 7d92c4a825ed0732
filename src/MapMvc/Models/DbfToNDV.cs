/*
 * Entity row that pairs a Dbf_ID and location name with an NDV_ID and location name in one record.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class DbfToNDV
    {
        public int Id { get; set; }
        public Nullable<int> Dbf_ID { get; set; }
        public string Dbf_Loc_Name { get; set; }
        public Nullable<int> NDV_ID { get; set; }
        public string NDV_Loc_Name { get; set; }
    }
}

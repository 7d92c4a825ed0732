/*
 * Entity for a named long statistic attached to a Scenerio. It mirrors the columns of
 * New_People_Data in a separate table.
 */
using System;

namespace MapSuite_using_MVC.Models
{
    public partial class New_Place_Data
    {
        public int Id { get; set; }
        public Nullable<int> Scenerio_ID { get; set; }
        public string Multi_Value_Name { get; set; }
        public Nullable<long> Multi_Value_Stats { get; set; }

        public virtual Scenerio Scenerio { get; set; }
    }
}

/*
 * Entity with nullable male, female and both-sex counts for one Age_Group in one area. Area_ID is
 * nullable, so Area can be null.
 */
namespace MapSuite_using_MVC.Models
{
    using System;
    
    public partial class Population
    {
        public int Age_Group { get; set; }
        public Nullable<long> Male { get; set; }
        public Nullable<long> Female { get; set; }
        public Nullable<long> Both_Sex { get; set; }
        public Nullable<int> Area_ID { get; set; }
    
        public virtual Area Area { get; set; }
    }
}

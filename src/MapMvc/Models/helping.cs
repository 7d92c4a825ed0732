/*
 * Mutable holder that passes a set of ids, names, int codes and a ThinkGeo Map object between
 * callers. The int fields start at 0, and the strings and the map start at null until set. Every
 * property stores whatever it is given, without checks.
 */
using System;
using System.Dynamic;
using System.Web;
using ThinkGeo.MapSuite.MvcEdition;

namespace MapSuite_using_MVC.Models
{
    public class helping
    {
        private int prov_ID = 0;
        private int dist_ID = 0;
        private int teh_ID = 0;

        private string attr_Name;
        private string teh_name;

        private int attr_ID = 0;
        private int gender = 0;
        private int subAttr = 0;

        private Map pakMap;

        public int Prov_ID
        {
            get { return prov_ID; }
            set { prov_ID = value; }
        }
        public int Dist_ID
        {
            get { return dist_ID; }
            set { dist_ID = value; }
        }
        public int Teh_ID
        {
            get { return teh_ID; }
            set { teh_ID = value; }
        }
        public String Teh_Name
        {
            get { return teh_name; }
            set { teh_name = value; }
        }
        public String Attr_Name
        {
            get { return attr_Name; }
            set { attr_Name = value; }
        }
        public int Attr_ID
        {
            get { return attr_ID; }
            set { attr_ID = value; }
        }
        /// <summary>
        /// Gender is an int code here, while User_Info, Scenerio and Mother_Language store Gender
        /// as a string, so values must be converted when moving between them.
        /// </summary>
        public int Gender
        {
            get { return gender; }
            set { gender = value; }
        }
        public int SubAttr
        {
            get { return subAttr; }
            set { subAttr = value; }
        }
        /// <summary>
        /// PakMap holds a reference, so any change made through it affects the same Map object that
        /// every other holder of that reference sees.
        /// </summary>
        public Map PakMap
        {
            get { return pakMap; }
            set { pakMap = value; }
        }

    }
}

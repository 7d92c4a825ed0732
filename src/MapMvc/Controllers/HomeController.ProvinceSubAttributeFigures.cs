using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MapSuite_using_MVC.Models;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
        [HttpPost]
        public JsonResult OnlyProvinceWithSub_Attribute(helping hlp)
        {
            NDVEntities obj = new NDVEntities();
            var check = obj.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID).Select(yy => yy.Location_ID).ToList();
            var attr = obj.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            var subAttr = obj.Sub_Attribute.First(y => y.SubAttr_ID == hlp.SubAttr && y.Attribute_ID == attr.Attribute_ID);
            var re = obj.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();

            var d = obj.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID == hlp.SubAttr).Select(x => x.SubAttr_Name);

            List<Array> outputValues = new List<Array>();
            List<Array> inputValues = new List<Array>();
            
            for (int yi = 0; yi < check.Count; yi ++)
            {
                int sceeee = check.ElementAt(yi);
                var maleScenerio = (from zz in obj.Scenerios                               
                                    where zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == sceeee
                                    select zz.Scenerio_ID).ToList();
                var femaleScenerio = (from zz in obj.Scenerios
                                      where zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Female") && zz.Location_ID == sceeee
                                      select zz.Scenerio_ID).ToList();                
                for (int i = 0; i < maleScenerio.Count; i++)
                {
                    int element1 = maleScenerio.ElementAt(i);
                    int element2 = femaleScenerio.ElementAtOrDefault(i);
                    long?[] outputs = (from x in obj.Multi_Value
                                       where x.Scenerio_ID == element1
                                       select x.M_Attr_Value).ToArray();
                    long?[] inputs = (from x in obj.Multi_Value
                                      where x.Scenerio_ID == element2
                                      select x.M_Attr_Value).ToArray();

                    outputValues.Add(outputs);
                    inputValues.Add(inputs);
                }                
            }

            List<long> inputValccc = new List<long>();
            List<long> outputValccc = new List<long>();

            
            for(int aaa = 0; aaa < outputValues.Count; aaa ++)
            {
                var o1 = outputValues.ElementAt(aaa);
                var o2 = inputValues.ElementAt(aaa);

                for(int aaaa = 0; aaaa < o1.Length; aaaa ++)
                {
                    inputValccc.Add(Convert.ToInt64(o1.GetValue(aaaa)));
                    outputValccc.Add(aaaa < o2.Length ? Convert.ToInt64(o2.GetValue(aaaa)) : 0);
                }
            }          


            long sum1 = 0;
            long sum2 = 0;
            
            for (int jj = obj.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < hlp.SubAttr); jj < inputValccc.Count; jj = jj + re.Length)
            {
                sum1 = sum1 + inputValccc.ElementAt(jj);
                sum2 = sum2 + outputValccc.ElementAt(jj);
            }

        var v = new object[] { d, sum1, sum2 };
        return Json(v, JsonRequestBehavior.AllowGet);
        }
    }
}

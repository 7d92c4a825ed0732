/*
 * Registers HandleErrorAttribute globally, so an unhandled action exception renders the Error view
 * when custom errors are enabled.
 */
using System.Web;
using System.Web.Mvc;

namespace MapSuite_using_MVC
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}

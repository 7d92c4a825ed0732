<%@ Application Inherits="MapSuite_using_MVC.MvcApplication" Language="C#" %>

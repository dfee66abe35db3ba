// Stand-in for the campus sign-in, which is not rebuilt here. It signs every session in as the
// employee named by the app settings SignInEmpCode and SignInEmpName, filling Session["EmpCode"]
// and Session["EmpName"] as the campus sign-in does, when the session has no employee yet.
using System;
using System.Configuration;
using System.Web;

namespace CampusSignIn
{
    public class SignInModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.PostAcquireRequestState += SignIn;
        }

        private static void SignIn(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            if (context.Session != null && context.Session["EmpCode"] == null)
            {
                context.Session["EmpCode"] = ConfigurationManager.AppSettings["SignInEmpCode"];
                context.Session["EmpName"] = ConfigurationManager.AppSettings["SignInEmpName"];
            }
        }

        public void Dispose()
        {
        }
    }
}

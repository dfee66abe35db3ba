/*
 * Gives the report viewer a Windows network credential for the report server, built from the user
 * name, password and domain passed to the constructor; it offers no identity to impersonate and no
 * forms sign-in.
 */
using System;
using System.Net;
using System.Security.Principal;
using Microsoft.Reporting.WebForms;

/// <summary>
/// Signs in to the report server with a fixed user name, password and domain.
/// </summary>
[Serializable]
public class CustomReportCredentials : IReportServerCredentials
{
    private string userName;
    private string password;
    private string domain;

    public CustomReportCredentials(string userName, string password, string domain)
    {
        this.userName = userName;
        this.password = password;
        this.domain = domain;
    }

    public WindowsIdentity ImpersonationUser
    {
        get { return null; }
    }

    public ICredentials NetworkCredentials
    {
        // A new NetworkCredential is made from the three stored fields each time this property is
        // read.
        get { return new NetworkCredential(userName, password, domain); }
    }

    public bool GetFormsCredentials(out Cookie authCookie, out string user, out string pass, out string authority)
    {
        authCookie = null;
        user = pass = authority = null;
        return false;
    }
}

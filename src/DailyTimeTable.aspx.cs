/*
 * Drives the time-table page's two tabs, master and daily, by setting the Bootstrap-style classes
 * on the tab panes (MTT, DTT) and their tab headers (MasterTT, DailyTT). It records the active tab
 * in hdnTTType as "Master" or "Daily". The year lists are bound and the master tab is shown only
 * on the first request. The client-side setup scripts are registered again on every request, and
 * any exception is shown to the user as a browser alert.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class DailyTimeTable : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                // The hidden field starts as "Master" so that it matches the master pane, which is
                // marked active just below.
                hdnTTType.Value = "Master";
                BindMTTYear();
                BindDTTYear();
                MTT.Attributes.Add("class", "tab-pane active");
                MasterTT.Attributes.Add("class", "active");

                // Each registration gets a fresh Guid key. ScriptManager ignores a second
                // registration with the same type and key, so unique keys make sure both scripts
                // are emitted.
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "chosenJS();", true);
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "SelectDesignSearch(); setCalenderDateTime1(); setCalenderDateTime2();", true);
            }
            else
            {
                // Postbacks register the same scripts again, because startup scripts are emitted
                // only for the response that registers them.
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "chosenJS();", true);
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "SelectDesignSearch(); setCalenderDateTime1(); setCalenderDateTime2();", true);
            }
        }
        catch (Exception ex)
        {
            // With the second argument true, JavaScriptStringEncode returns the message already
            // wrapped in quotes, so it can sit directly inside alert( ).
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    protected void LnkPnlMtt_Click(object sender, EventArgs e)
    {
        try
        {
            MTT.Attributes.Add("class", "tab-pane active");
            MasterTT.Attributes.Add("class", "active");
            DTT.Attributes.Add("class", "tab-pane");
            // The header's class is removed rather than emptied, so the daily tab header carries
            // no class at all while the master tab is active.
            DailyTT.Attributes.Remove("class");
            hdnTTType.Value = "Master";
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    protected void LnkPnlDtt_Click(object sender, EventArgs e)
    {
        try
        {
            MTT.Attributes.Add("class", "tab-pane");
            MasterTT.Attributes.Remove("class");
            DTT.Attributes.Add("class", "tab-pane active");
            DailyTT.Attributes.Add("class", "active");
            // Mirrors LnkPnlMtt_Click: only the pane and header marked active change, and the
            // hidden field records the daily tab.
            hdnTTType.Value = "Daily";
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }
}

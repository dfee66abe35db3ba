/*
 * Turns the selections in three multi-select lists (staff, area, subject) into comma-separated
 * value strings, and rebinds subjects when the staff choice changes. Each getter joins the
 * selected values. If any selected value is "0", it uses every item's value instead, then drops a
 * leading "0," so the placeholder is left out. The staff getter does this only when DLstddlSem has
 * a value. Any exception is shown as a browser alert, and the getter returns whatever string it
 * had built so far.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class DailyTimeTable : System.Web.UI.Page
{
    /// <summary>
    /// Created once per page instance. If the named entry is missing from configuration, the
    /// indexer yields null and ToString throws while the page is constructed.
    /// </summary>
    private SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["WelbeNiaConnectionString"].ToString());

    private string DTTgetSelectedEmployee()
    {
        string selectedValues = string.Join(",",
            DLstddlEmp.Items.Cast<ListItem>()
            .Where(i => i.Selected)
            .Select(i => i.Value));

        try
        {
            // Staff choices only count once DLstddlSem has a value; otherwise the list is reset to
            // a single disabled placeholder and nothing is returned.
            if (DLstddlSem.SelectedValue != null && !string.IsNullOrEmpty(DLstddlSem.SelectedValue))
            {
                // With nothing selected the string is "", so Split yields one empty entry, hasZero
                // stays false and the result stays "".
                string[] numbers = selectedValues.Split(',');
                // Example: items "0,3,5,7" with "0" and "5" selected give "0,5"; hasZero switches
                // to all items, "0,3,5,7", which is trimmed to "3,5,7".
                bool hasZero = numbers.Any(number => number.Trim() == "0");

                if (hasZero)
                {
                    selectedValues = string.Join(",",
                        DLstddlEmp.Items.Cast<ListItem>()
                        .Select(i => i.Value));
                }
                else
                {
                    selectedValues = string.Join(",",
                        DLstddlEmp.Items.Cast<ListItem>()
                        .Where(i => i.Selected)
                        .Select(i => i.Value));
                }

                // Only a leading "0," is removed. A lone "0" (a list holding only the placeholder)
                // is returned as "0".
                if (selectedValues.StartsWith("0,"))
                {
                    selectedValues = selectedValues.Substring(2);
                }
            }
            else
            {
                // The placeholder's value "0" is the same marker the zero check above looks for.
                DLstddlEmp.Items.Clear();
                DLstddlEmp.Items.Insert(0, new ListItem("Select Department", "0"));
                DLstddlEmp.Enabled = false;
                selectedValues = string.Empty;
            }
        }
        catch (Exception ex)
        {
            // JavaScriptStringEncode escapes quotes and line breaks so the message cannot end the
            // alert's string literal early.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "' );", true);
        }

        return selectedValues;
    }

    protected void DLstddlEmp_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The subject list depends on which staff are selected, so it is rebound on every change.
        DTTBindSubject();
    }

    private string DTTgetSelectedArea()
    {
        string selectedValues = string.Join(",",
            DLstddlArea.Items.Cast<ListItem>()
            .Where(i => i.Selected)
            .Select(i => i.Value));

        try
        {
            string[] numbers = selectedValues.Split(',');
            // Same "0" rule as for staff, with no DLstddlSem check.
            bool hasZero = numbers.Any(number => number.Trim() == "0");

            if (hasZero)
            {
                selectedValues = string.Join(",",
                    DLstddlArea.Items.Cast<ListItem>()
                    .Select(i => i.Value));
            }

            if (selectedValues.StartsWith("0,"))
            {
                selectedValues = selectedValues.Substring(2);
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "' );", true);
        }

        return selectedValues;
    }

    private string DTTgetSelectedSubject()
    {
        string selectedValues = string.Join(",",
            DLstddlsub.Items.Cast<ListItem>()
            .Where(i => i.Selected)
            .Select(i => i.Value));

        try
        {
            string[] numbers = selectedValues.Split(',');
            bool hasZero = numbers.Any(number => number.Trim() == "0");

            if (hasZero)
            {
                selectedValues = string.Join(",",
                    DLstddlsub.Items.Cast<ListItem>()
                    .Select(i => i.Value));
            }

            // Example: subjects "0,12,14" with "0" selected give "12,14".
            if (selectedValues.StartsWith("0,"))
            {
                selectedValues = selectedValues.Substring(2);
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "' );", true);
        }

        return selectedValues;
    }
}

using System.Web.UI;
using System.Web.UI.WebControls;

namespace ExportToPDF
{
    public class RptMaster
    {
        /// <summary>
        /// Opens the page's date picker on the given box once the response has loaded.
        /// </summary>
        public static void ShowCalendar(TextBox textBox)
        {
            ScriptManager.RegisterStartupScript(textBox.Page, typeof(RptMaster), "calendar", "setCalenderDateTime('" + textBox.ClientID + "'); $('#" + textBox.ClientID + "').datetimepicker('show');", true);
        }
    }
}

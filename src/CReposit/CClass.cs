using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web.UI.WebControls;

namespace CReposit
{
    /// <summary>
    /// Data access and list binding shared by the pages: text commands on web.config's connection
    /// string.
    /// </summary>
    public class CClass
    {
        /// <summary>
        /// Runs the given text and returns its first result set.
        /// </summary>
        public static DataTable GetDatatable(string query)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["WelbeNiaConnectionString"].ToString()))
            using (SqlDataAdapter adapter = new SqlDataAdapter(query, con))
            {
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds.Tables[0];
            }
        }

        /// <summary>
        /// Binds the list to the table. A text field written "A(B)" shows column A's value followed
        /// by column B's in brackets.
        /// </summary>
        public static void BindListToDropdown(ListBox list, DataTable dt, string textField, string valueField)
        {
            list.Items.Clear();
            int open = textField.IndexOf('(');
            foreach (DataRow row in dt.Rows)
            {
                string text = open < 0
                    ? Convert.ToString(row[textField])
                    : Convert.ToString(row[textField.Substring(0, open)]) + "(" + Convert.ToString(row[textField.Substring(open + 1, textField.Length - open - 2)]) + ")";
                list.Items.Add(new ListItem(text, Convert.ToString(row[valueField])));
            }
        }

        /// <summary>
        /// Gives DBNull.Value for a date box that holds no date ("dd-MM-yyyy", a time after a
        /// space ignored), else the date.
        /// </summary>
        public static object checknulldate(string value)
        {
            DateTime date;
            if (value != null && DateTime.TryParseExact(value.Trim().Split(' ')[0], "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return DBNull.Value;
        }
    }
}

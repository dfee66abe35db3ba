/*
 * Turns a list box's selection into one comma-separated string of item values or item texts, with
 * no value repeated.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace CReposit
{
    public class Utilities
    {
        /// <summary>
        /// The selected items' values (or texts), each once, joined with commas.
        /// </summary>
        public static string RemoveDuplicateSelection(ListBox list, bool useText)
        {
            List<string> selected = new List<string>();
            foreach (ListItem item in list.Items)
            {
                string value = useText ? item.Text : item.Value;
                // A repeat is dropped after its first occurrence, so list order is kept; with
                // nothing selected, Join returns an empty string.
                if (item.Selected && !selected.Contains(value))
                {
                    selected.Add(value);
                }
            }
            return string.Join(",", selected);
        }
    }
}

using System.Data;
using System.Data.SqlClient;

namespace MyClassLibrary
{
    /// <summary>
    /// Runs a command on a given connection and hands back what it returns.
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// Runs the command on the connection and returns every result set it gives. The adapter
        /// opens the connection when it is closed and closes it again afterwards.
        /// </summary>
        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlCommand command = new SqlCommand(commandText, connection))
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                command.CommandType = commandType;
                if (commandParameters != null)
                {
                    command.Parameters.AddRange(commandParameters);
                }
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }
    }
}

using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace Telbebex.Framework.RTDServer
{
    public class Database
    {
        private string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public object ExecuteSingle(string query)
        {
            object result = null;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                command.CommandText = query;
                command.CommandType = CommandType.Text;

                connection.Open();
                result = command.ExecuteScalar();
            }
            return result;
        }

        public List<object> ExecuteColumn(string query)
        {
            List<object> result = new List<object>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                command.CommandText = query;
                command.CommandType = CommandType.Text;

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    result.Add(reader.GetValue(0));
                }
                reader.Close();
            }
            return result;
        }

    }
}

// Stand-in for ConnectWise Automate's Control Center: its IControlCenter answers the plug-in's SQL from a MariaDB database.
using System.Data;
using LabTech.Interfaces;
using MySqlConnector;

namespace ControlCenter
{
    public class MariaDbControlCenter : IControlCenter
    {
        private readonly string connectionString;

        public MariaDbControlCenter(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet GetDataSet(string sql)
        {
            var dataSet = new DataSet();
            using (var adapter = new MySqlDataAdapter(sql, this.connectionString))
            {
                adapter.Fill(dataSet);
            }

            return dataSet;
        }

        public int SetSQL(string sql)
        {
            using (var connection = new MySqlConnection(this.connectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }
    }
}

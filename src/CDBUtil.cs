using System.Data;

namespace POSMySQL.POSControl {
    public class CDBUtil {
        // EstablishConnection
        // Opens a connection with the "POS" connection string of Web.config.
        public MySql.Data.MySqlClient.MySqlConnection EstablishConnection() {
            MySql.Data.MySqlClient.MySqlConnection objConn = new MySql.Data.MySqlClient.MySqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["POS"].ConnectionString);
            objConn.Open();
            return objConn;
        }

        // List
        // Runs the query on the open connection and returns its rows. Duplicate column names of a
        // join keep the first as it is, and the later ones get a number (ShopID1, ...).
        public DataTable List(string sqlSelect, MySql.Data.MySqlClient.MySqlConnection objConn) {
            DataTable rsReturn = new DataTable();
            using (MySql.Data.MySqlClient.MySqlDataAdapter adapter = new MySql.Data.MySqlClient.MySqlDataAdapter(sqlSelect, objConn)) {
                adapter.Fill(rsReturn);
            }
            return rsReturn;
        }
    }
}

using System.Data;

namespace ClsService {
    public class PropertyService {
        // getProperty
        // The property table, whose first row holds the settings such as MaterialQtyFormat.
        public DataTable getProperty(POSMySQL.POSControl.CDBUtil objDB, MySql.Data.MySqlClient.MySqlConnection objConn) {
            return objDB.List("SELECT * FROM property", objConn);
        }
    }
}

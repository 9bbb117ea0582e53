/*
 * Builds a page that compares item quantities between two linked inventory documents, one shown in
 * a Transfer column and one in a Receive column, and can export the result as an Excel file.
 * Page_Load reads the document, shop, product-level and material ids from the query string and
 * loads the opened document with getDocumentData. It then finds the linked document with
 * getDocumentRefData and fills the four header labels. Next, createCompareDocumentDetailTable
 * loads the lines of both documents and the selected materials, and writes an HTML table into
 * lbTable. Every query uses the objConn connection that Page_Load opens and OnUnload closes, and
 * the export button sends whatever HTML lbTable holds at that moment.
 */
using System;
using System.Data;

/// <summary>
/// Implements IRequiresSessionState so that Page_Load can read and write Session["LangID"].
/// </summary>
public class Inventory_compare_document_detail : System.Web.UI.Page,
    System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label lbHead1;
    protected System.Web.UI.WebControls.Label lbDetail1;
    protected System.Web.UI.WebControls.Label lbHead2;
    protected System.Web.UI.WebControls.Label lbDetail2;
    protected System.Web.UI.WebControls.Label lbHead3;
    protected System.Web.UI.WebControls.Label lbDetail3;
    protected System.Web.UI.WebControls.Label lbHead4;
    protected System.Web.UI.WebControls.Label lbDetail4;
    protected System.Web.UI.WebControls.LinkButton expotExcel;
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected ASP.GlobalParam ApplicationInstance {
        get {
            return ((ASP.GlobalParam)(this.Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Receives the finished comparison table, or an exception's stack trace when a step fails;
    /// expotExcel_Click exports its Text as it stands.
    /// </summary>
    protected System.Web.UI.WebControls.Label lbTable;
    
    protected System.Web.UI.UpdatePanel updateGrid;
    
    // Page_Load
    protected void Page_Load(object sender, System.EventArgs e) {
        // A new session gets LangID 2, but the document queries below always join the documenttype
        // rows for LangID 2, whatever this value is.
        if ((Session["LangID"] == null)) {
            Session["LangID"] = 2;
        }
        try {
            // Parameter
            // 1. DocumentId
            // 2. ShopId
            // 3. ProductLevelId
            // 4. SelMaterialId
            string param_DocumentId = "";
            string param_ShopId = "";
            string param_ProductLevelId = "";
            string param_Material = "";
            string param_Product = "";
            DataTable dtDocument = new DataTable();
            DataTable dtDocumentRef = new DataTable();
            // Replaces the field's initial connection with the one that every query in the class
            // uses; OnUnload closes whichever connection the field holds at that point.
            objConn = objDB.EstablishConnection();
            int LangID = System.Convert.ToInt32(Session["LangID"]);
            // These defaults run on every request, postbacks included, so after the export
            // postback the detail labels read "-" and the export link is hidden again; lbTable is
            // not reset here.
            lbHead1.Text = "Document Type : ";
            lbHead2.Text = "Document Number :";
            lbHead3.Text = "Document Ref. : ";
            lbHead4.Text = "Document Date : ";
            lbDetail1.Text = "-";
            lbDetail2.Text = "-";
            lbDetail3.Text = "-";
            lbDetail4.Text = "-";
            expotExcel.Visible = false;
            // A missing parameter stays an empty string, and each query helper then leaves that
            // filter out.
            if ((Request.QueryString.Get("DocumentID") != null)) {
                param_DocumentId = Request.QueryString.Get("DocumentID");
            }
            if ((Request.QueryString.Get("ShopID") != null)) {
                param_ShopId = Request.QueryString.Get("ShopID");
            }
            if ((Request.QueryString.Get("ProductLevelID") != null)) {
                param_ProductLevelId = Request.QueryString.Get("ProductLevelID");
            }
            if ((Request.QueryString.Get("SelMaterialID") != null)) {
                param_Material = Request.QueryString.Get("SelMaterialID");
                // Material ids arrive separated by underscores and become a comma list, for
                // example "5_12_40" becomes "5,12,40", which getProductData turns into an IN list.
                param_Product = param_Material.Replace("_", ",");
            }
            // Only the first load queries and builds the table; a postback from expotExcel reaches
            // its click handler without rebuilding anything.
            if ((IsPostBack == false)) {
                // Query Document
                dtDocument = getDocumentData(param_DocumentId, param_ShopId, param_ProductLevelId);
                // With no matching document nothing below runs, so the labels stay "-" and the
                // export link stays hidden; with several matches only row 0 is used.
                if ((dtDocument.Rows.Count > 0)) {
                    // Query Document Reference
                    dtDocumentRef = getDocumentRefData(dtDocument);
                    // A failure while formatting the header puts a stack trace in lbTable but
                    // still lets the table be built, and the table then overwrites lbTable.
                    try {
                        lbDetail1.Text = System.Web.HttpUtility.HtmlEncode(dtDocument.Rows[0]["DocumentTypeName"].ToString());
                        // The number is the type header, a two-digit month, a four-digit year, "/"
                        // and a six-digit running number, with empty parts taken as 0; for
                        // example, header "X", month 7 and number 57 give "X07" plus the year,
                        // then "/000057".
                        lbDetail2.Text = string.Concat(new string[] {
                                    System.Web.HttpUtility.HtmlEncode(dtDocument.Rows[0]["DocumentTypeHeader"].ToString()),
                                    string.Format("{0:00}", ((dtDocument.Rows[0]["DocumentMonth"].ToString() == "") ? 0 : System.Convert.ToInt32(dtDocument.Rows[0]["DocumentMonth"]))),
                                    string.Format("{0:0000}", ((dtDocument.Rows[0]["DocumentYear"].ToString() == "") ? 0 : System.Convert.ToInt32(dtDocument.Rows[0]["DocumentYear"]))), 
                                    "/", 
                                    string.Format("{0:000000}", ((dtDocument.Rows[0]["DocumentNumber"].ToString() == "") ? 0 : System.Convert.ToInt32(dtDocument.Rows[0]["DocumentNumber"])))});
                        // When no linked document was found, the reference label keeps its "-".
                        if ((dtDocumentRef.Rows.Count > 0)) {
                            lbDetail3.Text = string.Concat(new string[] {
                                        System.Web.HttpUtility.HtmlEncode(dtDocumentRef.Rows[0]["DocumentTypeHeader"].ToString()),
                                        string.Format("{0:00}", ((dtDocumentRef.Rows[0]["DocumentMonth"].ToString() == "") ? 0 : System.Convert.ToInt32(dtDocumentRef.Rows[0]["DocumentMonth"]))),
                                        string.Format("{0:0000}", ((dtDocumentRef.Rows[0]["DocumentYear"].ToString() == "") ? 0 : System.Convert.ToInt32(dtDocumentRef.Rows[0]["DocumentYear"]))), 
                                        "/", 
                                        string.Format("{0:000000}", ((dtDocumentRef.Rows[0]["DocumentNumber"].ToString() == "") ? 0 : System.Convert.ToInt32(dtDocumentRef.Rows[0]["DocumentNumber"])))});
                        }
                        if ((dtDocument.Rows[0]["DocumentDate"].ToString() != "")) {
                            // The th-TH culture writes the month name in Thai and, under its
                            // default calendar, the year in the Thai Buddhist era.
                            lbDetail4.Text = System.Convert.ToDateTime(dtDocument.Rows[0]["DocumentDate"]).ToString("dd MMMM yyyy", new System.Globalization.CultureInfo("th-TH"));
                        }
                    }
                    catch (Exception ex) {
                        lbTable.Text = ex.StackTrace;
                    }
                    // Create Compare Document Detail Table
                    createCompareDocumentDetailTable(dtDocument, dtDocumentRef, param_Product);
                    expotExcel.Visible = true;
                }
            }
        }
        catch (Exception ex) {
            // Any failure outside the header formatting, including a failed connection, shows the
            // stack trace in place of the table.
            lbTable.Text = ex.StackTrace;
        }
    }
    
    protected override void OnUnload(System.EventArgs e) {
        base.OnUnload(e);
        // Runs on every request, including postbacks where no query ran.
        objConn.Close();
    }
    
    // expotExcel_Click
    protected void expotExcel_Click(object sender, System.EventArgs e) {
        string ExcelFileName = "Compare_Document_Detail.xls";
        // Sends the HTML markup itself to the export helper, not a data source, so a stack trace
        // held in lbTable would be exported as it is.
        util.exportToExcel(lbTable.Text, ExcelFileName);
    }
    
    // getDocumentData
    protected DataTable getDocumentData(string docId, string shopId, string productLevelId) {
        // Joins each document to its type's name row for LangID 2. Each non-empty id adds an
        // equality filter after the "WHERE 1=1" anchor, so with all three ids empty every document
        // is returned. On a query error the empty table is returned and lbTable gets the stack
        // trace.
        DataTable rsReturn = new DataTable();
        string sqlSelect = "SELECT * FROM document AS a JOIN documenttype AS dt ON a.ShopID=dt.ShopID AND a.DocumentTypeID=dt.DocumentTypeID AND dt.LangID=2 WHERE 1=1";
        if ((docId != "")) {
            // toSqlNumber turns a non-numeric id into NULL, and "= NULL" matches no row, so a bad
            // id yields an empty result instead of altering the statement.
            sqlSelect = (sqlSelect + (" AND a.DocumentID = " + toSqlNumber(docId)));
        }
        if ((shopId != "")) {
            sqlSelect = (sqlSelect + (" AND a.ShopID = " + toSqlNumber(shopId)));
        }
        if ((productLevelId != "")) {
            sqlSelect = (sqlSelect + (" AND a.ProductLevelID = " + toSqlNumber(productLevelId)));
        }
        try {
            rsReturn = objDB.List(sqlSelect, objConn);
        }
        catch (Exception ex) {
            lbTable.Text = ex.StackTrace;
        }
        return rsReturn;
    }
    
    // getDocumentRefData
    protected DataTable getDocumentRefData(DataTable rsDocument) {
        // Expects rsDocument to have at least one row, which Page_Load checks first; only row 0 is
        // read.
        DataTable rsReturn = new DataTable();
        string sqlSelect = "SELECT * FROM document AS a JOIN documenttype AS dt ON(a.ShopID=dt.ShopID AND a.DocumentTypeID=dt.DocumentTypeID AND dt.LangID=2)  WHERE 1=1";
        // For types 3 and 46 the linked document is one that points back at this one: its
        // DocumentIDRef, DocIDRefShopID and FromInvID equal this document's DocumentID, ShopID and
        // ProductLevelID.
        if (((rsDocument.Rows[0]["DocumentTypeID"].ToString() == "3") 
                    || (rsDocument.Rows[0]["DocumentTypeID"].ToString() == "46"))) {
            if ((rsDocument.Rows[0]["DocumentID"].ToString() != "")) {
                sqlSelect = (sqlSelect + (" AND a.DocumentIDRef = " + rsDocument.Rows[0]["DocumentID"].ToString()));
            }
            if ((rsDocument.Rows[0]["ShopID"].ToString() != "")) {
                sqlSelect = (sqlSelect + (" AND a.DocIDRefShopID = " + rsDocument.Rows[0]["ShopID"].ToString()));
            }
            if ((rsDocument.Rows[0]["ProductLevelID"].ToString() != "")) {
                sqlSelect = (sqlSelect + (" AND a.FromInvID = " + rsDocument.Rows[0]["ProductLevelID"].ToString()));
            }
        }
        else {
            // For types 25 and 47 the link runs forward: this document's own DocumentIDRef,
            // DocIDRefShopID and FromInvID name the document to load.
            if (((rsDocument.Rows[0]["DocumentTypeID"].ToString() == "25") 
                        || (rsDocument.Rows[0]["DocumentTypeID"].ToString() == "47"))) {
                if ((rsDocument.Rows[0]["DocumentIDRef"].ToString() != "")) {
                    sqlSelect = (sqlSelect + (" AND a.DocumentID = " + rsDocument.Rows[0]["DocumentIDRef"].ToString()));
                }
                if ((rsDocument.Rows[0]["DocIDRefShopID"].ToString() != "")) {
                    sqlSelect = (sqlSelect + (" AND a.ShopID = " + rsDocument.Rows[0]["DocIDRefShopID"].ToString()));
                }
                if ((rsDocument.Rows[0]["FromInvID"].ToString() != "")) {
                    sqlSelect = (sqlSelect + (" AND a.ProductLevelID = " + rsDocument.Rows[0]["FromInvID"].ToString()));
                }
            }
        }
        // For a type other than 3, 46, 25 or 47 no filter is added, so every document is returned,
        // and the callers use whichever row comes first.
        try {
            rsReturn = objDB.List(sqlSelect, objConn);
        }
        catch (Exception ex) {
            lbTable.Text = ex.StackTrace;
        }
        return rsReturn;
    }
    
    // getDocumentDetailData
    protected DataTable getDocumentDetailData(DataTable rsDocument, string productId) {
        // Joins each detail line to its document, material, large unit and the ratio between that
        // large unit and the material's small unit. The left joins keep lines that have no match,
        // and the missing columns then read as "" through ToString.
        DataTable rsReturn = new DataTable();
        string sqlSelect = "SELECT * FROM docdetail AS dd LEFT JOIN document AS d ON(dd.DocumentID = d.DocumentID AND dd.ShopID = d.ShopID) LEFT JOIN materials AS m ON(dd.ProductID=m.MaterialID) LEFT JOIN unitlarge AS ul ON(dd.UnitID = ul.UnitLargeID) LEFT JOIN unitratio AS ur ON(ul.UnitLargeID = ur.UnitLargeID AND m.UnitSmallID = ur.UnitSmallID) WHERE 1=1";
        if ((rsDocument.Rows.Count == 0)) {
            // No document, such as a transfer that has no receive yet: no lines, with the columns
            // kept for Select().
            sqlSelect = (sqlSelect + " AND 1=0");
        }
        else {
            // Only row 0's DocumentID and ShopID select the lines; an empty value drops that
            // filter.
            if ((rsDocument.Rows[0]["DocumentID"].ToString() != "")) {
                sqlSelect = (sqlSelect + (" AND dd.DocumentID = " + rsDocument.Rows[0]["DocumentID"].ToString()));
            }
            if ((rsDocument.Rows[0]["ShopID"].ToString() != "")) {
                sqlSelect = (sqlSelect + (" AND dd.ShopID = " + rsDocument.Rows[0]["ShopID"].ToString()));
            }
        }
        // Only createCompareDocumentDetailTable_Old passes a product list; the current builder
        // passes "" and filters per product with Select instead.
        if ((productId != "")) {
            sqlSelect = ((sqlSelect + " AND dd.ProductID IN(") 
                        + (toSqlNumberList(productId) + ")"));
        }
        try {
            rsReturn = objDB.List(sqlSelect, objConn);
        }
        catch (Exception ex) {
            lbTable.Text = ex.StackTrace;
        }
        return rsReturn;
    }
    
    // getProductData
    protected DataTable getProductData(string productId) {
        // An empty productId runs no query and returns a table with no rows, which the table
        // builder reports as "No Product Data."
        DataTable rsReturn = new DataTable();
        string sqlSelect = "";
        if ((productId != "")) {
            // The materials decide the table rows and their order: by MaterialCode, then
            // MaterialName.
            sqlSelect = (sqlSelect + ("SELECT * FROM materials WHERE 1=1 AND MaterialID IN(" 
                        + (toSqlNumberList(productId) + ") Order By MaterialCode, MaterialName ")));
        }
        try {
            if ((sqlSelect != "")) {
                rsReturn = objDB.List(sqlSelect, objConn);
            }
        }
        catch (Exception ex) {
            lbTable.Text = ex.StackTrace;
        }
        return rsReturn;
    }
    
    // toSqlNumber
    private static string toSqlNumber(string value) {
        // NumberStyles.Integer allows surrounding spaces and a sign, so " 42 " gives "42" and "-7"
        // gives "-7"; text, decimals or a value beyond the long range give "NULL".
        long number;
        if (long.TryParse((value ?? "").Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number)) {
            return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        return "NULL";
    }
    
    // toSqlNumberList
    private static string toSqlNumberList(string values) {
        // Parts that do not parse are dropped, so "5, x,12" gives "5,12". If none parse, the
        // result is "NULL", and "IN(NULL)" matches no row.
        System.Collections.Generic.List<string> numbers = new System.Collections.Generic.List<string>();
        foreach (string part in (values ?? "").Split(',')) {
            long number;
            if (long.TryParse(part.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number)) {
                numbers.Add(number.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        return ((numbers.Count > 0) ? string.Join(",", numbers) : "NULL");
    }
    
    // createCompareDocumentDetailTable
    protected void createCompareDocumentDetailTable(DataTable dtDocument, DataTable dtDocumentRef, string paramProduct) {
        // Writes a seven-column HTML table into lbTable: row number, material code, name, unit,
        // Transfer quantity, Receive quantity and their difference. It expects dtDocument to have
        // a row, while dtDocumentRef may be empty.
        string strTable = "";
        string msgNoResult = "No data.";
        string productFilter = "";
        string boldFontRed = "color:#DF0101;";
        decimal differ, qtyDocument, qtyDocumentRef, param_UnitRatio;
        string printDiffer, printDocument, printDocumentRef;
        DataRow[] dtRsDocument, dtRsDocumentRef;
        // Each selected material gets a row, even one that appears in neither document.
        DataTable rsProduct = getProductData(paramProduct);
        DataTable rsDocumentDetail;
        DataTable rsDocumentRefDetail;
        // Row 0's MaterialQtyFormat is used as the .NET numeric format for every quantity, so this
        // table must have at least one row before any quantity is printed.
        DataTable rsProperty = property.getProperty(objDB, objConn);
        // When the opened document is type 3 or 46 its lines fill the Transfer column; otherwise
        // the linked document's lines do, so the Transfer column always holds the type 3 or 46
        // side.
        if (((dtDocument.Rows[0]["DocumentTypeID"].ToString() == "3") 
                    || (dtDocument.Rows[0]["DocumentTypeID"].ToString() == "46"))) {
            rsDocumentDetail = getDocumentDetailData(dtDocument, "");
            rsDocumentRefDetail = getDocumentDetailData(dtDocumentRef, "");
        }
        else {
            rsDocumentDetail = getDocumentDetailData(dtDocumentRef, "");
            rsDocumentRefDetail = getDocumentDetailData(dtDocument, "");
        }
        strTable = (strTable + "<table class=\'text\' cellspacing=\'0\' align=\'Left\' border=\'1\' style=\'border-collapse:collapse;\'>");
        strTable = (strTable + "<tbody>");
        strTable = ((((((((strTable + "<tr class=\'smallTdHeader\' style=\'min-width:980px;color:White;background-color:") 
                    + (columnHeaderColor + ";font-weight:bold;height: 40px;\'>")) 
                    + ("<th align=\'center\' style=\'min-width:50px;\'>&nbsp;</th>" + "<th align=\'center\' style=\'min-width:150px;\'>Material Code</th>")) 
                    + ("<th align=\'center\' style=\'min-width:200px;\'>Material Name</th>" + "<th align=\'center\' style=\'min-width:50px;\'>Unit</th>")) 
                    + ("<th align=\'center\' style=\'min-width:100px;\'>Transfer</th>" + "<th align=\'center\' style=\'min-width:100px;\'>Receive</th>")) 
                    + ("<th align=\'center\' style=\'min-width:100px;\'>Difference</th>" + "</tr>"))));
        // An empty side includes the case with no linked document, because getDocumentDetailData
        // returns no lines for an empty table; the whole body is then a single "No data." row.
        if (((rsDocumentDetail.Rows.Count == 0) 
                    || (rsDocumentRefDetail.Rows.Count == 0))) {
            strTable = (strTable + (("<tr style=\'min-width:980px;height: 23px;\'>"
                            + "<td colspan=\'7\' align=\'center\'>") 
                            + (msgNoResult + "</td>")));
            strTable = (strTable + "</tr>");
        }
        else {
            if ((rsProduct.Rows.Count == 0)) {
                strTable = (strTable + ("<tr style=\'min-width:980px;height: 23px;\'>" + "<td colspan=\'7\' align=\'center\'>No Product Data.</td>"));
                strTable = (strTable + "</tr>");
            }
            else {
                for (int product = 0; (product < rsProduct.Rows.Count); product = (product + 1)) {
                    // DataTable.Select with "ProductID = n" finds the lines for this material;
                    // when a document has several lines for one material, only the first is used.
                    productFilter = ("ProductID = " + rsProduct.Rows[product]["MaterialID"].ToString());
                    dtRsDocument = rsDocumentDetail.Select(productFilter);
                    dtRsDocumentRef = rsDocumentRefDetail.Select(productFilter);
                    strTable = (strTable + "<tr style=\'min-width:980px;height: 23px;\'>");
                    strTable = (((strTable + "<td align=\'center\'>") 
                                + (((product + 1) + "</td>") 
                                + ("<td align=\'left\'>" + System.Web.HttpUtility.HtmlEncode(rsProduct.Rows[product]["MaterialCode"].ToString())))) 
                                + ("</td>" + "<td align=\'left\'>"));
                    strTable = (strTable + (System.Web.HttpUtility.HtmlEncode(rsProduct.Rows[product]["MaterialName"].ToString()) + "</td>"));
                    // The unit name comes from the transfer line, otherwise from the receive line,
                    // otherwise "-".
                    if ((dtRsDocument.Length > 0)) {
                        strTable = (strTable + ("<td align=\'center\'>" + System.Web.HttpUtility.HtmlEncode(dtRsDocument[0]["UnitLargeName"].ToString()) + "</td>"));
                    }
                    else {
                        if ((dtRsDocumentRef.Length > 0)) {
                            strTable = (strTable + ("<td align=\'center\'>" + System.Web.HttpUtility.HtmlEncode(dtRsDocumentRef[0]["UnitLargeName"].ToString()) + "</td>"));
                        }
                        else {
                            strTable = (strTable + "<td align=\'center\'>-</td>");
                        }
                    }
                    // The unit ratio comes from the transfer line when there is one, otherwise
                    // from the receive line, otherwise it is 1, and an empty or zero ratio counts as 1. The
                    // same ratio divides both quantities, so both are shown in that large unit. For example,
                    // UnitSmallAmount 24 with UnitSmallRatio 12 shows 2.
                    if ((dtRsDocument.Length != 0)) {
                        param_UnitRatio = ((dtRsDocument[0]["UnitSmallRatio"].ToString() == "") ? 0 : System.Convert.ToDecimal(dtRsDocument[0]["UnitSmallRatio"]));
                    }
                    else {
                        if ((dtRsDocumentRef.Length != 0)) {
                            param_UnitRatio = ((dtRsDocumentRef[0]["UnitSmallRatio"].ToString() == "") ? 0 : System.Convert.ToDecimal(dtRsDocumentRef[0]["UnitSmallRatio"]));
                        }
                        else {
                            param_UnitRatio = 1;
                        }
                    }
                    // An empty ratio was read as 0 above, so both empty and zero end up as 1, and
                    // the division never divides by zero.
                    if ((param_UnitRatio == 0)) {
                        param_UnitRatio = 1;
                    }
                    // A missing transfer line counts as 0 for the difference and shows a text cell
                    // in place of the number.
                    if ((dtRsDocument.Length != 0)) {
                        qtyDocument = (System.Convert.ToDecimal(dtRsDocument[0]["UnitSmallAmount"]) / param_UnitRatio);
                        printDocument = (((("<td align=\'right\' style=\'" + boldFontRed) 
                                    + ("\'>" + qtyDocument.ToString(rsProperty.Rows[0]["MaterialQtyFormat"].ToString()))) 
                                    + "</td>"));
                    }
                    else {
                        qtyDocument = 0;
                        printDocument = ("<td align=\'center\' style=\'" + (boldFontRed + "\'>No transfer product</td>"));
                    }
                    if ((dtRsDocumentRef.Length != 0)) {
                        qtyDocumentRef = (System.Convert.ToDecimal(dtRsDocumentRef[0]["UnitSmallAmount"]) / param_UnitRatio);
                        printDocumentRef = (((("<td align=\'right\' style=\'" + boldFontRed) 
                                    + ("\'>" + qtyDocumentRef.ToString(rsProperty.Rows[0]["MaterialQtyFormat"].ToString()))) 
                                    + "</td>"));
                    }
                    else {
                        qtyDocumentRef = 0;
                        printDocumentRef = ("<td align=\'center\' style=\'" + (boldFontRed + "\'>No receive product</td>"));
                    }
                    // Transfer minus receive: UnitSmallAmount 24 and 18 with ratio 12 give 2 and
                    // 1.5, and the difference is 0.5. A missing receive line with a transfer of 2
                    // gives 2.
                    differ = (qtyDocument - qtyDocumentRef);
                    printDiffer = (((("<td align=\'right\' style=\'" + boldFontRed) 
                                + ("\'>" + differ.ToString(rsProperty.Rows[0]["MaterialQtyFormat"].ToString()))) 
                                + "</td>"));
                    strTable = ((strTable + printDocument) 
                                + (printDocumentRef + printDiffer));
                    strTable = (strTable + "</tr>");
                }
            }
        }
        // Replaces lbTable's text, including any stack trace written during the header formatting.
        lbTable.Text = strTable;
    }
    
    // createCompareDocumentDetailTable_Old
    protected void createCompareDocumentDetailTable_Old(DataTable rsDocument, DataTable rsDocumentRef, string paramProduct) {
        // Builds the same seven-column table with different rules. Detail lines are filtered by
        // the selected materials in SQL, and only an empty rsDocument detail gives "No data.". For
        // each row, the line's DocumentTypeID picks the Transfer and Receive roles and the ratio
        // source. When one side is missing, the three quantity cells merge into one message cell.
        string strTable = "";
        string msgNoResult = "No data.";
        string productFilter = "";
        string boldFontRed = "color:#DF0101;";
        string msgNoProduct = "";
        decimal differ = 0;
        decimal qtyDocument = 0;
        decimal qtyDocumentRef = 0;
        decimal param_UnitRatio = 0;
        DataRow[] dtRsDocument = null;
        DataRow[] dtRsDocumentRef = null;
        DataTable rsProduct = getProductData(paramProduct);
        DataTable rsDocumentDetail = getDocumentDetailData(rsDocument, paramProduct);
        DataTable rsDocumentRefDetail = getDocumentDetailData(rsDocumentRef, paramProduct);
        DataTable rsProperty = property.getProperty(objDB, objConn);
        // Table
        strTable = (strTable + "<table class=\'text\' cellspacing=\'0\' align=\'Left\' border=\'1\' style=\'border-collapse:collapse;\'>");
        strTable = (strTable + "<tbody>");
        // Header
        strTable = ((((((((strTable + "<tr class=\'smallTdHeader\' style=\'min-width:980px;color:White;background-color:") 
                    + (columnHeaderColor + ";font-weight:bold;height: 40px;\'>")) 
                    + ("<th align=\'center\' style=\'min-width:50px;\'>&nbsp;</th>" + "<th align=\'center\' style=\'min-width:150px;\'>Material Code</th>")) 
                    + ("<th align=\'center\' style=\'min-width:200px;\'>Material Name</th>" + "<th align=\'center\' style=\'min-width:50px;\'>Unit</th>")) 
                    + ("<th align=\'center\' style=\'min-width:100px;\'>Transfer</th>" + "<th align=\'center\' style=\'min-width:100px;\'>Receive</th>")) 
                    + ("<th align=\'center\' style=\'min-width:100px;\'>Difference</th>" + "</tr>"))));
        if ((rsDocumentDetail.Rows.Count == 0)) {
            strTable = (strTable + (("<tr style=\'min-width:980px;height: 23px;\'>"
                            + "<td colspan=\'7\' align=\'center\'>") 
                            + (msgNoResult + "</td>")));
            strTable = (strTable + "</tr>");
        }
        else {
            if ((rsProduct.Rows.Count == 0)) {
                strTable = (strTable + ("<tr style=\'min-width:980px;height: 23px;\'>" + "<td colspan=\'7\' align=\'center\'>No Product Data.</td>"));
                strTable = (strTable + "</tr>");
            }
            else {
                // Code Execution
                for (int product = 0; (product < rsProduct.Rows.Count); product = (product + 1)) {
                    productFilter = ("ProductID = " + rsProduct.Rows[product]["MaterialID"].ToString());
                    dtRsDocument = rsDocumentDetail.Select(productFilter);
                    dtRsDocumentRef = rsDocumentRefDetail.Select(productFilter);
                    strTable = (strTable + "<tr style=\'min-width:980px;height: 23px;\'>");
                    strTable = (((strTable + "<td align=\'center\'>") 
                                + (((product + 1) + "</td>") 
                                + ("<td align=\'left\'>" + System.Web.HttpUtility.HtmlEncode(rsProduct.Rows[product]["MaterialCode"].ToString())))) 
                                + ("</td>" + "<td align=\'left\'>"));
                    strTable = (strTable + (System.Web.HttpUtility.HtmlEncode(rsProduct.Rows[product]["MaterialName"].ToString()) + "</td>"));
                    // GetUpperBound(0) is -1 for an empty array, so ">= 0" means Select found at
                    // least one line.
                    if ((dtRsDocument.GetUpperBound(0) >= 0)) {
                        strTable = (strTable + ("<td align=\'center\'>" + System.Web.HttpUtility.HtmlEncode(dtRsDocument[0]["UnitLargeName"].ToString()) + "</td>"));
                    }
                    else {
                        if ((dtRsDocumentRef.GetUpperBound(0) >= 0)) {
                            strTable = (strTable + ("<td align=\'center\'>" + System.Web.HttpUtility.HtmlEncode(dtRsDocumentRef[0]["UnitLargeName"].ToString()) + "</td>"));
                        }
                        else {
                            strTable = (strTable + "<td align=\'center\'>-</td>");
                        }
                    }
                    // Quantities and a difference are printed only when both documents have a line
                    // for this material.
                    if (((dtRsDocument.GetUpperBound(0) >= 0) 
                                && (dtRsDocumentRef.GetUpperBound(0) >= 0))) {
                        // For types 3 and 46 the opened document is the transfer, and its own
                        // UnitSmallRatio is used, or 1 when empty or zero.
                        if (((dtRsDocument[0]["DocumentTypeID"].ToString() == "3") 
                                    || (dtRsDocument[0]["DocumentTypeID"].ToString() == "46"))) {
                            param_UnitRatio = 1;
                            if (((dtRsDocument[0]["UnitSmallRatio"].ToString() != "") && (System.Convert.ToDecimal(dtRsDocument[0]["UnitSmallRatio"]) != 0))) {
                                param_UnitRatio = System.Convert.ToDecimal(dtRsDocument[0]["UnitSmallRatio"]);
                            }
                            qtyDocument = 0;
                            // Unlike the current builder, an empty UnitSmallAmount counts as 0
                            // here.
                            if ((dtRsDocument[0]["UnitSmallAmount"].ToString() != "")) {
                                qtyDocument = (System.Convert.ToDecimal(dtRsDocument[0]["UnitSmallAmount"]) / param_UnitRatio);
                            }
                            qtyDocumentRef = 0;
                            if ((dtRsDocumentRef[0]["UnitSmallAmount"].ToString() != "")) {
                                qtyDocumentRef = (System.Convert.ToDecimal(dtRsDocumentRef[0]["UnitSmallAmount"]) 
                                            / param_UnitRatio);
                            }
                        }
                        else {
                            // For types 25 and 47 the roles swap: the ratio comes from the linked
                            // line, the opened line's amount goes to the Receive column and the
                            // linked line's amount to the Transfer column; with ratio 12, amounts
                            // 18 and 24 show Receive 1.5, Transfer 2 and difference 0.5.
                            if (((dtRsDocument[0]["DocumentTypeID"].ToString() == "25") 
                                        || (dtRsDocument[0]["DocumentTypeID"].ToString() == "47"))) {
                                param_UnitRatio = 1;
                                if (((dtRsDocumentRef[0]["UnitSmallRatio"].ToString() != "") && (System.Convert.ToDecimal(dtRsDocumentRef[0]["UnitSmallRatio"]) != 0))) {
                                    param_UnitRatio = System.Convert.ToDecimal(dtRsDocumentRef[0]["UnitSmallRatio"]);
                                }
                                qtyDocumentRef = 0;
                                if ((dtRsDocument[0]["UnitSmallAmount"].ToString() != "")) {
                                    qtyDocumentRef = (System.Convert.ToDecimal(dtRsDocument[0]["UnitSmallAmount"]) 
                                                / param_UnitRatio);
                                }
                                qtyDocument = 0;
                                if ((dtRsDocumentRef[0]["UnitSmallAmount"].ToString() != "")) {
                                    qtyDocument = (System.Convert.ToDecimal(dtRsDocumentRef[0]["UnitSmallAmount"]) 
                                                / param_UnitRatio);
                                }
                            }
                        }
                        differ = (qtyDocument - qtyDocumentRef);
                        strTable = ((((strTable + ("<td align=\'right\' style=\'" + boldFontRed)) 
                                    + ("\'>" + qtyDocument.ToString(rsProperty.Rows[0]["MaterialQtyFormat"].ToString()))) 
                                    + ("</td>" + ("<td align=\'right\' style=\'" + boldFontRed))) 
                                    + (("\'>" + qtyDocumentRef.ToString(rsProperty.Rows[0]["MaterialQtyFormat"].ToString())) 
                                    + "</td>"));
                        strTable = (strTable + ("<td align=\'right\' style=\'" + boldFontRed + "\'>"));
                        strTable = (strTable + (differ.ToString(rsProperty.Rows[0]["MaterialQtyFormat"].ToString()) + "</td>"));
                    }
                    else {
                        // When only the linked line exists, its type names the side that is
                        // missing: a type 3 or 46 line means the receive is missing, and a type 25
                        // or 47 line means the transfer is missing.
                        if (((dtRsDocument.GetUpperBound(0) < 0) 
                                    && (dtRsDocumentRef.GetUpperBound(0) >= 0))) {
                            if (((dtRsDocumentRef[0]["DocumentTypeID"].ToString() == "3") 
                                        || (dtRsDocumentRef[0]["DocumentTypeID"].ToString() == "46"))) {
                                msgNoProduct = "No receive product.";
                            }
                            else {
                                if (((dtRsDocumentRef[0]["DocumentTypeID"].ToString() == "25") 
                                            || (dtRsDocumentRef[0]["DocumentTypeID"].ToString() == "47"))) {
                                    msgNoProduct = "No transfer product.";
                                }
                            }
                            strTable = (((strTable + "<td colspan=\'3\' align=\'center\' style=\'") 
                                        + (boldFontRed + "\'>")) 
                                        + (msgNoProduct + "</td>"));
                        }
                        else {
                            // The same type rule applies when only the opened document has a line.
                            if (((dtRsDocument.GetUpperBound(0) >= 0) 
                                        && (dtRsDocumentRef.GetUpperBound(0) < 0))) {
                                if (((dtRsDocument[0]["DocumentTypeID"].ToString() == "3") 
                                            || (dtRsDocument[0]["DocumentTypeID"].ToString() == "46"))) {
                                    msgNoProduct = "No receive product.";
                                }
                                else {
                                    if (((dtRsDocument[0]["DocumentTypeID"].ToString() == "25") 
                                                || (dtRsDocument[0]["DocumentTypeID"].ToString() == "47"))) {
                                        msgNoProduct = "No transfer product.";
                                    }
                                }
                                strTable = (((strTable + "<td colspan=\'3\' align=\'center\' style=\'") 
                                            + (boldFontRed + "\'>")) 
                                            + (msgNoProduct + "</td>"));
                            }
                            else {
                                // When neither document has the material, one "-" spans all three
                                // quantity cells.
                                strTable = (strTable + "<td colspan=\'3\' align=\'center\'>-</td>");
                            }
                        }
                    }
                    strTable = (strTable + "</tr>");
                }
            }
        }
        lbTable.Text = strTable;
    }
    
    /// <summary>
    /// Replaced in Page_Load by the connection from EstablishConnection, and closed in OnUnload.
    /// </summary>
    private MySql.Data.MySqlClient.MySqlConnection objConn = new MySql.Data.MySqlClient.MySqlConnection();
    
    private POSMySQL.POSControl.CDBUtil objDB = new POSMySQL.POSControl.CDBUtil();
    
    /// <summary>
    /// Supplies the property table whose MaterialQtyFormat sets the quantity format.
    /// </summary>
    private ClsService.PropertyService property = new ClsService.PropertyService();
    
    public string script = "";
    
    public string optionsql = "";
    
    /// <summary>
    /// Background colour of the header row in both table builders.
    /// </summary>
    public string columnHeaderColor = "#507093";
    
    public string summaryColor = "#EBEBEB";
    
    private ClsUtils.Utils util = new ClsUtils.Utils();
}

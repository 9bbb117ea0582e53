namespace ClsUtils {
    public class Utils {
        // exportToExcel
        // Sends the HTML as an Excel download in place of the page, and ends the response.
        public void exportToExcel(string html, string fileName) {
            System.Web.HttpResponse response = System.Web.HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
            response.Write(html);
            response.End();
        }
    }
}

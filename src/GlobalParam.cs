namespace ASP {
    // The site's application class: web/Global.asax inherits it, so the page's
    // ApplicationInstance cast holds.
    public class GlobalParam : System.Web.HttpApplication {
    }
}

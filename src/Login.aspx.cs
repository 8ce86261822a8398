using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Data.SqlTypes;

public partial class Login : System.Web.UI.Page
{
    //connection string coming from webconfig
    private string connectionString = WebConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;
    //admin username and password coming from webconfig
    private string adminUserName = WebConfigurationManager.AppSettings["AdminUserName"];
    private string adminPassword = WebConfigurationManager.AppSettings["AdminPassword"];
    SqlCommand com;
    SqlDataAdapter sqlda;
    DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// The username match ignores case; the password match is exact.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        //validation for username
        if (txtUserName.Text.ToUpper() != adminUserName.ToUpper())
        {
            // Both alerts share the key "myalert", so when both fields are wrong only this
            // username alert is shown.
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Incorrect Username');", true);
        }
        //validation for password
        if (txtPassword.Text != adminPassword)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Incorrect Password');", true);
        }

        //if username and password equal the admin's then sign in and redirect it to employee page
        if (txtUserName.Text.ToUpper() == adminUserName.ToUpper() && txtPassword.Text == adminPassword)
        {
            // The cookie keeps the name as typed and is not persistent, so it ends with the
            // browser session.
            FormsAuthentication.SetAuthCookie(txtUserName.Text, false);
            // Redirect ends this response.
            Response.Redirect("Default.aspx");
        }

    }
}

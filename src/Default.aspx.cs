/*
 * Lists, adds, edits and deletes user detail rows in a paged GridView, with every database call
 * going to one stored procedure whose @status value ("Display", "Add", "Update" or "Delete") picks
 * the action. Each grid event reads text from the footer row or from the row being edited or
 * deleted, passes it to a helper that builds and runs the command, then clears edit mode and calls
 * BindGrid. Changes reach the screen only through that final rebind. The com, sqlda and ds fields
 * are overwritten by every helper call, so no helper depends on values left by another.
 */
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

public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Read when the page object is created, which happens on every request, so a missing
    /// "Northwind" entry fails before any event handler runs.
    /// </summary>
    private string connectionString = WebConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;
    /// <summary>
    /// Shared scratch objects that each method replaces with new instances; none carries state
    /// between methods or between requests.
    /// </summary>
    SqlCommand com;
    SqlDataAdapter sqlda;
    DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binds only on the first request; on postbacks each row event rebinds after its work, and
        // binding here as well would rebuild the rows before those handlers read their text boxes.
        if (!IsPostBack)
        {
            BindGrid();
        }
    }

    #region Bind Grid
    /// <summary>
    /// Loads every row returned for status "Display" into a new DataSet and binds it, honouring the
    /// grid's current PageIndex and EditIndex, so handlers set those properties before calling
    /// this.
    /// </summary>
    protected void BindGrid()
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            com = new SqlCommand();
       
            conn.Open();

            com.Connection = conn;

            com.CommandText = "GetALLUserDetail";
            com.CommandType = CommandType.StoredProcedure;
            // The procedure receives only @status here, so its Display branch must not need the
            // other parameters that the write helpers send.
            com.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar, 50));
            com.Parameters["@status"].Value = "Display";
            sqlda = new SqlDataAdapter(com);
            ds = new DataSet();
            // Fill runs the procedure and stores each result set it returns in ds; the grid binds
            // to the first table.
            sqlda.Fill(ds);
            GridView1.DataSource = ds;
            GridView1.DataBind();
       
            conn.Close();
        }

    }
    #endregion

    #region Grid Events
    /// <summary>
    /// GridView does not page on its own when DataSource is set in code, so the new index is stored
    /// and the data rebound; choosing page 3 gives NewPageIndex 2.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        BindGrid();
    }

    /// <summary>
    /// EditIndex -1 means no row is in edit mode, so the rebind shows every row in read-only form
    /// again.
    /// </summary>
    protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        GridView1.EditIndex = -1;
        BindGrid();
    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // RowCommand is raised for every button in the grid, but only the footer's "Add" command
        // does work here; other command names fall through to their own events.
        if (e.CommandName.Equals("Add"))
        {
            // Each ID must match a control in the footer template, because a missing ID makes the
            // cast yield null and the following .Text read throws.
            TextBox txtemailAdd = (TextBox)GridView1.FooterRow.FindControl("txtAddEmailID");
            TextBox txtfirstNameAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDFirstName");
            TextBox txtlastNameAdd = (TextBox)GridView1.FooterRow.FindControl("txtAddLastName");
            TextBox txtisActiveAdd = (TextBox)GridView1.FooterRow.FindControl("txtAddisActive");
            TextBox txtUserNameAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDUserName");
            TextBox txtPasswordAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDPassword");
            TextBox txtSourceAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDSource");
            TextBox txtCountryAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDCountry");
            TextBox txtPhoneNOAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDPhoneNO");
            TextBox txtMonthlyPaymentAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDMonthlyPayment");
            TextBox txtEndOfPaymentDayAdd = (TextBox)GridView1.FooterRow.FindControl("txtADDEndOfPaymentDay");

            string strEmail = txtemailAdd.Text;
            string strFirstName = txtfirstNameAdd.Text;
            string strLastName = txtlastNameAdd.Text;
            string strisActive = txtisActiveAdd.Text;
            string strUserName = txtUserNameAdd.Text;
            string strPassword = txtPasswordAdd.Text;
            string strSource = txtSourceAdd.Text;
            string strCountry = txtCountryAdd.Text;
            string strPhoneNO = txtPhoneNOAdd.Text;
            string strMonthlyPayment = txtMonthlyPaymentAdd.Text;
            string strEndOfPaymentDay = txtEndOfPaymentDayAdd.Text;

            // Arguments are positional and all strings, so a swapped pair would still compile;
            // monthly payment comes before phone number, as in the Addemployee signature.
            Addemployee(strEmail, strFirstName, strLastName, strisActive, strUserName, strPassword, strSource, strCountry, strMonthlyPayment, strPhoneNO, strEndOfPaymentDay);
            // Any edit left open is closed so that the rebind shows the new row in read-only form.
            GridView1.EditIndex = -1;
            BindGrid();
        }
    }

    /// <summary>
    /// Sends the eleven footer values with status "Add". Text boxes are passed as typed, including
    /// empty strings, with no checks before they are sent.
    /// </summary>
    protected void Addemployee(string strEmail, string strFirstName, string strLastName, string strisActive, string strUserName, string strPassword, string strSource, string strCountry, string strMonthlyPayment, string strPhoneNO, string strEndOfPaymentDay)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            conn.Open();
            com = new SqlCommand();
            com.CommandText = "GetALLUserDetail";
            com.CommandType = CommandType.StoredProcedure;
            com.Connection = conn;
            com.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@EmailID", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@FirstName", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@LastName", SqlDbType.VarChar, 50));
            // Declared as one NChar character, so the text box is expected to hold a one-character
            // flag.
            com.Parameters.Add(new SqlParameter("@isActive", SqlDbType.NChar, 1));
            com.Parameters.Add(new SqlParameter("@UserName", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@Source", SqlDbType.VarChar, 400));
            com.Parameters.Add(new SqlParameter("@Country", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@PhoneNO", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@MonthlyPayment", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@EndOfPaymentDay", SqlDbType.VarChar, 50));

            com.Parameters["@status"].Value = "Add";
            com.Parameters["@EmailID"].Value = strEmail;
            com.Parameters["@FirstName"].Value = strFirstName;
            com.Parameters["@LastName"].Value = strLastName;
            com.Parameters["@isActive"].Value = strisActive;
            com.Parameters["@UserName"].Value = strUserName;
            com.Parameters["@Password"].Value = strPassword;
            com.Parameters["@Source"].Value = strSource;
            com.Parameters["@Country"].Value = strCountry;
            com.Parameters["@PhoneNO"].Value = strPhoneNO;
            com.Parameters["@MonthlyPayment"].Value = strMonthlyPayment;
            com.Parameters["@EndOfPaymentDay"].Value = strEndOfPaymentDay;

            sqlda = new SqlDataAdapter(com);
            ds = new DataSet();
            // Fill is used only to run the insert; any rows it returns land in a DataSet that
            // nothing reads.
            sqlda.Fill(ds);
       
            conn.Close();
        }

    }

    /// <summary>
    /// Takes the key labels from the clicked row and deletes by both UserID and TransactionID, so a
    /// user with several transactions loses only this one row.
    /// </summary>
    protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        
        // e.RowIndex indexes the rows of the current page, which matches the rows that BindGrid
        // just produced.
        Label lblempid = (Label)GridView1.Rows[e.RowIndex].FindControl("lblempid");
        Label lblTransactionID = (Label)GridView1.Rows[e.RowIndex].FindControl("lblTransactionID");

        string strempid = lblempid.Text;
        string strTransactionID = lblTransactionID.Text;

        Deleteemployee(strempid, strTransactionID);
        GridView1.EditIndex = -1;
        BindGrid();
    }

    /// <summary>
    /// The connection is never opened here; SqlDataAdapter.Fill opens a closed connection itself
    /// and closes it again when done.
    /// </summary>
    protected void Deleteemployee(string UserID, string TransactionID)
    {
        SqlConnection conn = new SqlConnection(connectionString);
        com = new SqlCommand();
        com.CommandText = "GetALLUserDetail";
        com.CommandType = CommandType.StoredProcedure;
        com.Connection = conn;
        com.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar, 50));
        com.Parameters.Add(new SqlParameter("@UserID", SqlDbType.Int));
        com.Parameters.Add(new SqlParameter("@TransactionID", SqlDbType.Int));
        com.Parameters["@status"].Value = "Delete";
        // The label text is given to Int parameters as a string, so it is converted when Fill runs
        // and non-numeric text fails there, not at this assignment.
        com.Parameters["@UserID"].Value = UserID;
        com.Parameters["@TransactionID"].Value = TransactionID;

        sqlda = new SqlDataAdapter(com);
        ds = new DataSet();
        sqlda.Fill(ds);
        
        conn.Close();
    }
    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Only the EditIndex row is rendered with the edit template, so the rebind is what swaps
        // its labels for text boxes.
        GridView1.EditIndex = e.NewEditIndex;
        BindGrid();
    }
    /// <summary>
    /// Reads the edit-template text boxes of the row being saved, together with its key labels, and
    /// passes them all to Updateemployee before leaving edit mode.
    /// </summary>
    protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
       
        Label lblempid = (Label)GridView1.Rows[e.RowIndex].FindControl("lblempid");
        Label lblTransactionID = (Label)GridView1.Rows[e.RowIndex].FindControl("lblTransactionID");
        TextBox txtemail = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtEmailID");
        TextBox txtfirstName = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtFirstName");
        TextBox txtlastName = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtLastName");
        TextBox txtisActive = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtisActive");
        TextBox txtUserName = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtUserName");
        TextBox txtPassword = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtPassword");
        TextBox txtSource = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtSource");
        TextBox txtCountry = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtCountry");
        TextBox txtMonthlyPayment = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtMonthlyPayment");
        TextBox txtPhoneNO = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtPhoneNO");
        TextBox txtEndOfPaymentDay = (TextBox)GridView1.Rows[e.RowIndex].FindControl("txtEndOfPaymentDay");
        
        string empid = lblempid.Text;
        string strTransactionID = lblTransactionID.Text;

        string strEmail = txtemail.Text;
        string strFirstName = txtfirstName.Text;
        string strLastName = txtlastName.Text;
        string strisActive = txtisActive.Text;
        string strUserName = txtUserName.Text;
        string strPassword = txtPassword.Text;
        string strSource = txtSource.Text;
        string strCountry = txtCountry.Text;
        string strMonthlyPayment = txtMonthlyPayment.Text;
        string strPhoneNO = txtPhoneNO.Text;
        string strEndOfPaymentDay = txtEndOfPaymentDay.Text;

        // The order must follow the Updateemployee signature: both keys first, then the fields,
        // with monthly payment before phone number.
        Updateemployee(empid, strTransactionID, strEmail, strFirstName, strLastName, strisActive, strUserName, strPassword, strSource, strCountry, strMonthlyPayment, strPhoneNO, strEndOfPaymentDay);
        GridView1.EditIndex = -1;
        BindGrid();
    }

    /// <summary>
    /// Runs the "Update" branch of the procedure with both keys converted to integers and every
    /// field value sent as given.
    /// </summary>
    protected void Updateemployee(string strUserId, string strTransID, string strEmail, string strFirstName, string strLastName, string strisActive, string strUserName, string strPassword, string strSource, string strCountry, string strMonthlyPayment, string strPhoneNO, string strEndOfPaymentDay)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            com = new SqlCommand();
            conn.Open();

            com.Connection = conn;

            com.CommandText = "GetALLUserDetail";
            com.CommandType = CommandType.StoredProcedure;
            // Stored procedure parameters are matched by name, so adding @UserID and
            // @TransactionID before @status does not change the call.
            com.Parameters.Add(new SqlParameter("@UserID", SqlDbType.Int));
            com.Parameters.Add(new SqlParameter("@TransactionID", SqlDbType.Int));
            com.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@EmailID", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@FirstName", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@LastName", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@isActive", SqlDbType.NChar, 1));
            com.Parameters.Add(new SqlParameter("@UserName", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@Source", SqlDbType.VarChar, 400));
            com.Parameters.Add(new SqlParameter("@Country", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@PhoneNO", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@MonthlyPayment", SqlDbType.VarChar, 50));
            com.Parameters.Add(new SqlParameter("@EndOfPaymentDay", SqlDbType.VarChar, 50));

            // Convert.ToInt32 turns "42" into 42, throws FormatException on empty or non-numeric
            // text, and returns 0 for null.
            com.Parameters["@UserID"].Value = Convert.ToInt32(strUserId);
            com.Parameters["@TransactionID"].Value = Convert.ToInt32(strTransID);
            com.Parameters["@status"].Value = "Update";
            com.Parameters["@EmailID"].Value = strEmail;
            com.Parameters["@FirstName"].Value = strFirstName;
            com.Parameters["@LastName"].Value = strLastName;
            com.Parameters["@isActive"].Value = strisActive;
            com.Parameters["@UserName"].Value = strUserName;
            com.Parameters["@Password"].Value = strPassword;
            com.Parameters["@Source"].Value = strSource;
            com.Parameters["@Country"].Value = strCountry;
            com.Parameters["@PhoneNO"].Value =strPhoneNO;
            com.Parameters["@MonthlyPayment"].Value = strMonthlyPayment;
            com.Parameters["@EndOfPaymentDay"].Value = strEndOfPaymentDay;

            sqlda = new SqlDataAdapter(com);
            ds = new DataSet();
            // Executes the update; the DataSet it fills is discarded, and the caller's BindGrid
            // reloads the data afterwards.
            sqlda.Fill(ds);
        
            conn.Close();
        }

    }
    #endregion
}

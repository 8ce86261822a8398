<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Users</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="5" ShowFooter="True"
            OnPageIndexChanging="GridView1_PageIndexChanging" OnRowCancelingEdit="GridView1_RowCancelingEdit"
            OnRowCommand="GridView1_RowCommand" OnRowDeleting="GridView1_RowDeleting"
            OnRowEditing="GridView1_RowEditing" OnRowUpdating="GridView1_RowUpdating">
            <Columns>
                <asp:CommandField ShowEditButton="True" ShowDeleteButton="True" />
                <asp:TemplateField HeaderText="UserID">
                    <ItemTemplate><asp:Label ID="lblempid" runat="server" Text='<%# Eval("UserID") %>' /></ItemTemplate>
                    <FooterTemplate><asp:Button ID="btnAdd" runat="server" Text="Add" CommandName="Add" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="TransactionID">
                    <ItemTemplate><asp:Label ID="lblTransactionID" runat="server" Text='<%# Eval("TransactionID") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="EmailID">
                    <ItemTemplate><%# Eval("EmailID") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtEmailID" runat="server" Text='<%# Eval("EmailID") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtAddEmailID" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="FirstName">
                    <ItemTemplate><%# Eval("FirstName") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtFirstName" runat="server" Text='<%# Eval("FirstName") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDFirstName" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="LastName">
                    <ItemTemplate><%# Eval("LastName") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtLastName" runat="server" Text='<%# Eval("LastName") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtAddLastName" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="isActive">
                    <ItemTemplate><%# Eval("isActive") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtisActive" runat="server" Text='<%# Eval("isActive") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtAddisActive" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="UserName">
                    <ItemTemplate><%# Eval("UserName") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtUserName" runat="server" Text='<%# Eval("UserName") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDUserName" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Password">
                    <ItemTemplate><%# Eval("Password") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtPassword" runat="server" Text='<%# Eval("Password") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDPassword" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Source">
                    <ItemTemplate><%# Eval("Source") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtSource" runat="server" Text='<%# Eval("Source") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDSource" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Country">
                    <ItemTemplate><%# Eval("Country") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtCountry" runat="server" Text='<%# Eval("Country") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDCountry" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="PhoneNO">
                    <ItemTemplate><%# Eval("PhoneNO") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtPhoneNO" runat="server" Text='<%# Eval("PhoneNO") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDPhoneNO" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="MonthlyPayment">
                    <ItemTemplate><%# Eval("MonthlyPayment") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtMonthlyPayment" runat="server" Text='<%# Eval("MonthlyPayment") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDMonthlyPayment" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="EndOfPaymentDay">
                    <ItemTemplate><%# Eval("EndOfPaymentDay") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtEndOfPaymentDay" runat="server" Text='<%# Eval("EndOfPaymentDay") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:TextBox ID="txtADDEndOfPaymentDay" runat="server" /></FooterTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>

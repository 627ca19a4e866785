<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Parametro.CadParametro" %>
<asp:Content ID="Campos" ContentPlaceHolderID="ContentCampos" runat="server">
    <dx:ASPxPageControl ID="PaginasConfig" runat="server">
        <dx:TabPage runat="server" Text="Usuário Escolar">
            <dx:ContentControl ID="ContentControl1" runat="server">
                <p>
                    <asp:Label ID="Label39" runat="server" Text="Departamento" />
                    <utils:DropDownListUtils ID="ddlDepUsuarioEscolar" runat="server" Required="true" Label="Departamento" />
                </p>
                <p>
                    <asp:Label ID="Label1" runat="server" Text="Perfil Supervisor" />
                    <utils:DropDownListUtils ID="ddlPerfilUsuarioEscolarSup" runat="server" Required="true" Label="Perfil Supervisor" />
                </p>
                <p>
                    <asp:Label ID="Label2" runat="server" Text="Perfil Digitador" />
                    <utils:DropDownListUtils ID="ddlPerfilUsuarioEscolarDig" runat="server" Required="true" Label="Perfil Digitador" />
                </p>
            </dx:ContentControl>
        </dx:TabPage>
        <dx:TabPage runat="server" Text="E-mail de Senhas">
            <dx:ContentControl ID="ContentControl2" runat="server">
                <p>
                    <asp:Label ID="Label20" runat="server" Text="E-mail do Remetente" />
                    <utils:TextBoxUtils ID="txtEmailRemetente" runat="server" Required="true" Label="E-mail do Remetente" />
                </p>
                <p>
                    <asp:Label ID="Label21" runat="server" Text="Nome do Remetente" />
                    <utils:TextBoxUtils ID="txtEmailNomeRemetente" runat="server" />
                </p>
                <p>
                    <asp:Label ID="Label22" runat="server" Text="Servidor SMTP" />
                    <utils:TextBoxUtils ID="txtEmailSMTP" runat="server" Required="true" Label="Servidor SMTP" />
                </p>
                <p>
                    <asp:Label ID="Label23" runat="server" Text="Usuário de Autenticação" />
                    <utils:TextBoxUtils ID="txtEmailUsuarioAut" runat="server" />
                </p>
                <p>
                    <asp:Label ID="Label24" runat="server" Text="Senha de Autenticação" />
                    <utils:TextBoxUtils ID="txtEmailSenhaAut" runat="server" TextMode="Password" />
                </p>
            </dx:ContentControl>
        </dx:TabPage>
    </dx:ASPxPageControl>
</asp:Content>
<asp:Content ID="ToolBar" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" OnClick="btnFechar_Click" CausesValidation="false" />
</asp:Content>

<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Usuario.CadUsuario" %>
<asp:Content ID="Campos" ContentPlaceHolderID="ContentCampos" runat="server">
    <dx:ASPxPageControl ID="Paginas" runat="server" OnActiveTabChanged="Paginas_ActiveTabChanged">
        <dx:TabPage runat="server" Text="Usuário"><dx:ContentControl ID="ContentControl1" runat="server">
            <p><asp:Label ID="Label6" runat="server" Text="Código" />
                <utils:TextBoxUtils ID="txtCodigo" runat="server" DataMember="USUARIO" DataField="IDUSUARIO" AutoIncremento="true" Label="Código" /></p>
            <p><asp:Label ID="Label12" runat="server" Text="Tipo de Acesso" />
                <utils:RadioButtonListUtils ID="rbTipoAcesso" runat="server" Tabela="USUARIO" Campo="TIPOACESSO" Label="Tipo de Acesso" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbTipoAcesso_SelectedIndexChanged">
                    <asp:ListItem Value="1" Text="Colaborador" Selected="True" />
                    <asp:ListItem Value="2" Text="Acesso Externo" />
                </utils:RadioButtonListUtils></p>
            <p><asp:Label ID="Label8" runat="server" Text="Nome Completo" />
                <utils:TextBoxUtils ID="txtNomeCompleto" runat="server" DataMember="USUARIO" DataField="NOMECOMPLETO" Required="true" Label="Nome Completo" /></p>
            <p><asp:Label ID="Label13" runat="server" Text="CPF" />
                <utils:TextBoxUtils ID="txtCPF" runat="server" DataMember="USUARIO" DataField="CPF" Required="true" Label="CPF" /></p>
            <p><asp:Label ID="Label1" runat="server" Text="E-mail" />
                <utils:TextBoxUtils ID="txtEmail" runat="server" DataMember="USUARIO" DataField="EMAIL" Required="true" Label="E-mail" /></p>
            <p><asp:Label ID="lblLogin" runat="server" Text="Login" />
                <utils:TextBoxUtils ID="txtLogin" runat="server" DataMember="USUARIO" DataField="LOGIN" Label="Login" /></p>
            <p><asp:Label ID="Label9" runat="server" Text="Situação" />
                <utils:RadioButtonListUtils ID="rbSituacao" runat="server" Tabela="USUARIO" Campo="SITUACAO" Label="Situação" RepeatDirection="Horizontal">
                    <asp:ListItem Value="1" Text="Ativo" Selected="True" />
                    <asp:ListItem Value="0" Text="Inativo" />
                </utils:RadioButtonListUtils></p>
            <p><asp:Label ID="Label10" runat="server" Text="Alterar senha no próximo login" />
                <utils:RadioButtonListUtils ID="rbAltSenha" runat="server" Tabela="USUARIO" Campo="ALTSENHAPRXLOGIN" Label="Alterar senha no próximo login" RepeatDirection="Horizontal">
                    <asp:ListItem Value="1" Text="Sim" Selected="True" />
                    <asp:ListItem Value="0" Text="Não" />
                </utils:RadioButtonListUtils></p>
            <utils:TextBoxUtils ID="txtSenha" runat="server" DataMember="USUARIO" DataField="SENHA" Visible="false" />
        </dx:ContentControl></dx:TabPage>
        <dx:TabPage runat="server" Text="Departamentos"><dx:ContentControl ID="ContentControl3" runat="server">
            <p><asp:Label ID="Label7" runat="server" Text="Empresa" />
                <utils:DropDownListUtils ID="ddlEmpresa" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEmpresa_SelectedIndexChanged" />
                <asp:Label ID="Label11" runat="server" Text="Departamento" />
                <utils:DropDownListUtils ID="ddlDepartamento" runat="server" />
                <dx:ASPxButton ID="btnAdd" runat="server" Text="Adicionar" OnClick="btnAdd_Click" /></p>
            <dx:ASPxGridView ID="grdItem" runat="server" SettingsPager-Mode="ShowAllRecords" OnRowUpdating="grdItem_RowUpdating">
                <Columns>
                    <dx:GridViewCommandColumn ShowSelectCheckbox="true" ShowEditButton="true" />
                    <dx:GridViewDataColumn FieldName="IDDEPARTAMENTO" Caption="Código" ReadOnly="true" />
                    <dx:GridViewDataColumn FieldName="DESCDEPARTAMENTO" Caption="Departamento" ReadOnly="true" />
                    <dx:GridViewDataColumn FieldName="NOMEEMPRESA" Caption="Empresa" ReadOnly="true" />
                    <dx:GridViewDataColumn FieldName="SITUACAO" Caption="Situação" />
                </Columns>
            </dx:ASPxGridView>
            <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
        </dx:ContentControl></dx:TabPage>
    </dx:ASPxPageControl>
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp" />
</asp:Content>
<asp:Content ID="Barra" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnHistorico" runat="server" Text="Histórico" CausesValidation="false" OnClick="btnHistorico_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" CausesValidation="false" OnClick="btnFechar_Click" />
</asp:Content>

<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.Perfil.CadPerfil" %>
<asp:Content ID="Campos" ContentPlaceHolderID="ContentCampos" runat="server">
    <dx:ASPxPageControl ID="ASPxPageControl1" runat="server">
        <dx:TabPage runat="server" Text="Perfil"><dx:ContentControl ID="ContentControl1" runat="server">
            <p><asp:Label ID="Label6" runat="server" Text="Código" />
                <utils:TextBoxUtils ID="txtCodigo" runat="server" DataMember="PERFIL" DataField="IDPERFIL" AutoIncremento="true" Label="Código" /></p>
            <p><asp:Label ID="Label2" runat="server" Text="Descrição" />
                <utils:TextBoxUtils ID="txtDesc" runat="server" DataMember="PERFIL" DataField="DESCRICAO" Required="true" Label="Descrição" /></p>
            <p><asp:Label ID="Label7" runat="server" Text="Módulo" />
                <utils:DropDownListUtils ID="ddlModulo" runat="server" Tabela="PERFIL" Campo="IDMODULO" Required="true" Label="Módulo" /></p>
            <p><asp:Label ID="Label1" runat="server" Text="Situação" />
                <utils:RadioButtonListUtils ID="rbSituacao" runat="server" Tabela="PERFIL" Campo="SITUACAO" Label="Situação" RepeatDirection="Horizontal">
                    <asp:ListItem Value="1" Text="Ativo" Selected="True" />
                    <asp:ListItem Value="0" Text="Inativo" />
                </utils:RadioButtonListUtils></p>
        </dx:ContentControl></dx:TabPage>
        <dx:TabPage runat="server" Text="Empresas"><dx:ContentControl ID="ContentControl2" runat="server">
            <p><asp:Label ID="Label8" runat="server" Text="Empresa" />
                <utils:DropDownListUtils ID="ddlEmpresa" runat="server" />
                <dx:ASPxButton ID="btnAdd" runat="server" Text="Adicionar" OnClick="btnAdd_Click" /></p>
            <dx:ASPxGridView ID="grdItem" runat="server">
                <Columns>
                    <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
                    <dx:GridViewDataColumn FieldName="IDEMPRESA" Caption="Código" />
                    <dx:GridViewDataColumn FieldName="APELIDO" Caption="Empresa" />
                    <dx:GridViewDataColumn FieldName="CNPJ" Caption="CNPJ" />
                </Columns>
            </dx:ASPxGridView>
            <dx:ASPxButton ID="btnExcluir" runat="server" Text="Excluir" OnClick="btnExcluir_Click" />
        </dx:ContentControl></dx:TabPage>
    </dx:ASPxPageControl>
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp" />
</asp:Content>
<asp:Content ID="Barra" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarNovo" runat="server" Text="Salvar e Novo" OnClick="btnSalvarNovo_Click" />
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnHistorico" runat="server" Text="Histórico" CausesValidation="false" OnClick="btnHistorico_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" CausesValidation="false" OnClick="btnFechar_Click" />
</asp:Content>

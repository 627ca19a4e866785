<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Library/MasterPages/Cadastro.Master" Inherits="ControleAcesso.WebForms.ItemAcesso.CadItemAcesso" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentCampos" runat="server">
    <p><asp:Label ID="Label6" runat="server" Text="Código" />
        <utils:TextBoxUtils ID="txtCodigo" runat="server" DataMember="ITEMACESSO" DataField="IDITEMACESSO" AutoIncremento="true" /></p>
    <p><asp:Label ID="Label2" runat="server" Text="Descrição" />
        <utils:TextBoxUtils ID="txtDesc" runat="server" DataMember="ITEMACESSO" DataField="DESCRICAO" Required="true" Label="Descrição" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="Módulo" />
        <utils:DropDownListUtils ID="ddlModulo" runat="server" Tabela="ITEMACESSO" Campo="IDMODULO" Required="true" Label="Módulo" AutoPostBack="true" OnSelectedIndexChanged="ddlModulo_SelectedIndexChanged" />
        <asp:Label ID="Label4" runat="server" Text="Tipo" />
        <utils:DropDownListUtils ID="ddlTipoObj" runat="server" Tabela="ITEMACESSO" Campo="TIPOOBJ" Required="true" Label="Tipo" /></p>
    <p><asp:Label ID="Label5" runat="server" Text="URL" />
        <utils:TextBoxUtils ID="txtUrl" runat="server" DataMember="ITEMACESSO" DataField="URL" Label="URL" /></p>
    <p><asp:Label ID="Label7" runat="server" Text="Nome do Objeto" />
        <utils:TextBoxUtils ID="txtNomeObj" runat="server" DataMember="ITEMACESSO" DataField="NOMEOBJ" Label="Nome do Objeto" /></p>
    <p><asp:Label ID="Label8" runat="server" Text="Item Pai" />
        <utils:DropDownListUtils ID="ddlItemPai" runat="server" Tabela="ITEMACESSO" Campo="IDPERMISSAOPAI" Label="Item Pai" />
        <asp:Label ID="Label9" runat="server" Text="Sequência" />
        <utils:TextBoxUtils ID="txtSequencia" runat="server" DataMember="ITEMACESSO" DataField="SEQUENCIA" Label="Sequência" /></p>
    <p><asp:Label ID="Label1" runat="server" Text="Situação" />
        <utils:RadioButtonListUtils ID="rbSituacao" runat="server" Tabela="ITEMACESSO" Campo="SITUACAO" Label="Situação" RepeatDirection="Horizontal">
            <asp:ListItem Value="1" Text="Ativo" Selected="True" />
            <asp:ListItem Value="0" Text="Inativo" />
        </utils:RadioButtonListUtils>
        <asp:Label ID="Label10" runat="server" Text="Exibe no Menu" />
        <utils:RadioButtonListUtils ID="rbExibeMenu" runat="server" Tabela="ITEMACESSO" Campo="EXIBEMENU" Label="Exibe no Menu" RepeatDirection="Horizontal">
            <asp:ListItem Value="1" Text="Sim" Selected="True" />
            <asp:ListItem Value="0" Text="Não" />
        </utils:RadioButtonListUtils></p>
    <dx:ASPxPopupControl ID="popUp" runat="server" ClientInstanceName="popUp" />
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentToolBar" runat="server">
    <dx:ASPxButton ID="btnSalvarNovo" runat="server" Text="Salvar e Novo" OnClick="btnSalvarNovo_Click" />
    <dx:ASPxButton ID="btnSalvarFechar" runat="server" Text="Salvar e Fechar" OnClick="btnSalvarFechar_Click" />
    <dx:ASPxButton ID="btnHistorico" runat="server" Text="Histórico" OnClick="btnHistorico_Click" />
    <dx:ASPxButton ID="btnFechar" runat="server" Text="Fechar" OnClick="btnFechar_Click" />
</asp:Content>

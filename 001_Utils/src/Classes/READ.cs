/*
 * Builds and runs SELECT queries that fill a DataTable from a view or table, using filters taken
 * from lists of field names and search values, over an OLE DB or Oracle connection. The connection
 * string picks the provider: it goes to OLE DB when it contains "OLEDB". Two overloads take
 * parallel name and value lists and write each value into a LIKE clause as a quoted literal. The
 * Campo-based path gives each field a type and a search kind. GeraClausulaFiltro turns each field
 * into a clause of the form "bound value IS NULL OR comparison", and the provider methods then
 * bind parameters in the same field order, so an empty search value switches that filter off. The
 * enum helpers map field and search kinds to numbers, names and web list items.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data;
using System.Data.OracleClient;

namespace Utils.Classes
{
    /// <summary>
    /// Holds no instance state; the nested types and static Pesquisar methods are used without
    /// creating a READ.
    /// </summary>
    public class READ
    {
        /// <summary>
        /// Growable list of field names indexed by position, used as CamposPesq.FieldName. The
        /// Pesquisar overloads read its entries in order and skip blank ones.
        /// </summary>
        public class NomeCampos
        {
            /// <summary>
            /// Holds strings only; the getter casts each element back to string.
            /// </summary>
            protected System.Collections.ArrayList Campos;

            public NomeCampos()
            {
                Campos = new System.Collections.ArrayList();
            }

            /// <summary>
            /// Reading an index at or past Count throws from ArrayList; only the setter grows the
            /// list.
            /// </summary>
            public string this[int Indice]
            {
                get
                {
                    return (string)Campos[Indice];
                }
                set
                {
                    // Writing past the end first pads with empty strings up to the index and then
                    // inserts, so the value lands exactly at Indice. Example: with 2 names,
                    // setting index 4 adds blanks at 2 and 3 (Count 4), and the insert puts the
                    // value at 4 (Count 5).
                    if (Indice > Campos.Count - 1)
                    {
                        for (int i = Campos.Count; i < Indice; i++)
                        {
                            Campos.Add("");
                        }
                        Campos.Insert(Indice, value);
                    }
                    else
                    {
                        // An index already in range is overwritten in place; a negative index
                        // throws from ArrayList.
                        Campos[Indice] = value;
                    }
                }
            }

            /// <summary>
            /// Counts the padding blanks too; the Pesquisar loops use it as their bound and skip
            /// the blanks.
            /// </summary>
            public int Count
            {
                get
                {
                    return Campos.Count;
                }
            }

        }

        #region Tipo Dominio
        /// <summary>
        /// Field types that choose the SQL operator, the value parsing and the parameter type in
        /// the search. The upper-case and tp-prefixed members are second names sharing the values
        /// 1, 2 and 4.
        /// </summary>
        [Flags]
        public enum DomTipoCampo
        {
            Texto = 1,
            Data = 2,
            Inteiro = 3,
            Real = 4,
            Monetário = 5,
            tpSTRING = Texto, TEXTO = Texto, DATA = Data, tpDECIMAL = Real
        }

        /// <summary>
        /// Search kinds, each mapped to one SQL operator in GeraClausulaFiltro. The extra members
        /// are second names, so like equals Aproximada (1), the three equal spellings equal Exata
        /// (2) and Periodo equals Intervalo (8).
        /// </summary>
        public enum DomTipoPesq
        {
            Aproximada = 1,
            Exata = 2,
            Maior = 3,
            Maior_Igual = 4,
            Menor = 5,
            Menor_Igual = 6,
            DentroDe = 7,
            Intervalo = 8,
            like = Aproximada, igual = Exata, Igual = Exata, IGUAL = Exata, Periodo = Intervalo
        }
        #endregion

        #region Classes de Dominio de Tipos
        /// <summary>
        /// Classe para buscar o tipo de dominio de acordo com o sistema implementado
        /// </summary>
        public class TipoDominio<T>
        {
            /// <summary>
            /// Scratch value reset to -1 at the start of every lookup; it carries nothing between
            /// calls.
            /// </summary>
            private int _tipo;

            /// <summary>
            /// T must be an enum with an int underlying type, since every member casts the values
            /// from Enum.GetValues to int; another T throws on first use.
            /// </summary>
            public TipoDominio()
            {

            }

            /// <summary>
            /// Pesquisa do tipo do indice a partir do tipo do dominio. Exemplo: TipoCampo[DomTipoCampo.Data] = Posição da data no dominio
            /// </summary>
            public int this[T tipo]
            {
                get
                {
                    // Stays -1 when no member name equals the text of tipo, for instance a
                    // combined flag value such as (DomTipoCampo)6, which has no member of its own.
                    _tipo = -1;
                    // Compares names, not numbers, so the result is the numeric value whose name
                    // matches; for DomTipoCampo.Data the result is 2. There is no break, so a
                    // later match overwrites an earlier one.
                    foreach (int iTipo in Enum.GetValues(typeof(T)))
                    {
                        if (tipo.ToString() == Enum.GetName(typeof(T), iTipo))
                        {
                            _tipo = iTipo;
                        }
                    }
                    return _tipo;
                }
            }

            /// <summary>
            /// Busca o nome do dominio de acordo com o indice passado. Exemplo: TipoCampo[2] = "Data"
            /// </summary>
            public string this[int Indice]
            {
                get
                {
                    // Enum.GetName returns null, not an exception, for a number no member has,
                    // e.g. 9 for either enum.
                    return Enum.GetName(typeof(T), Indice);
                }
            }

            /// <summary>
            /// Retorna a lista para utilização em controles Web para listar os tipos de dominio
            /// </summary>
            public ListItem[] ListaTipoCampos
            {
                get
                {
                    // The array is sized from the same GetValues call the loop walks, so every
                    // slot gets an item.
                    ListItem[] _ltCampos = new ListItem[Enum.GetValues(typeof(T)).Length];
                    int indice = 0;
                    foreach (int iTipo in Enum.GetValues(typeof(T)))
                    {
                        _ltCampos[indice] = new ListItem();
                        // Value carries the number as text and Text the member name, so the value
                        // posted back by a web list ("2" for Data) can be parsed back to the enum.
                        _ltCampos[indice].Value = iTipo.ToString();
                        _ltCampos[indice].Text = Enum.GetName(typeof(T), iTipo);
                        indice++;
                    }
                    return _ltCampos;
                }
            }
        }

        /// <summary>
        /// Controle especifico para os tipo de dominio de de campos
        /// </summary>
        public class TipoCampo
        {
            /// <summary>
            /// Wrapper fixed to DomTipoCampo; every member forwards to the generic lookup
            /// unchanged.
            /// </summary>
            private TipoDominio<DomTipoCampo> _tipoCampo;

            public TipoCampo()
            {
                _tipoCampo = new TipoDominio<DomTipoCampo>();
            }

            /// <summary>
            /// Pesquisa do tipo do indice a partir do tipo do dominio. Exemplo: TipoCampo[DomTipoCampo.Data] = Posição da data no dominio
            /// </summary>
            public int this[DomTipoCampo tipo]
            {
                get
                {
                    return _tipoCampo[tipo];
                }
            }

            /// <summary>
            /// Busca o nome do dominio de acordo com o indice passado. Exemplo: TipoCampo[2] = "Data"
            /// </summary>
            public string this[int Indice]
            {
                get
                {
                    return _tipoCampo[Indice];
                }
            }

            /// <summary>
            /// Retorna a lista para utilização em controles Web para listar os tipos de dominio
            /// </summary>
            public ListItem[] ListaTipoCampos
            {
                get
                {
                    return _tipoCampo.ListaTipoCampos;
                }
            }
        }

        /// <summary>
        /// Controle especifico para os tipo de dominio de pesquisa
        /// </summary>
        public class TipoPesquisa
        {
            /// <summary>
            /// Wrapper fixed to DomTipoPesq; every member forwards to the generic lookup unchanged.
            /// </summary>
            private TipoDominio<DomTipoPesq> _tipoPesq;

            public TipoPesquisa()
            {
                _tipoPesq = new TipoDominio<DomTipoPesq>();
            }

            /// <summary>
            /// Pesquisa do tipo do indice a partir do tipo do dominio. Exemplo: TipoPesquisa[DomTipoPesq.Exata] = Posição da pesquisa exata no dominio
            /// </summary>
            public int this[DomTipoPesq tipo]
            {
                get
                {
                    return _tipoPesq[tipo];
                }
            }

            /// <summary>
            /// Busca o nome do dominio de acordo com o indice passado. Exemplo: TipoPesquisa[2] = "Exata"
            /// </summary>
            public string this[int Indice]
            {
                get
                {
                    return _tipoPesq[Indice];
                }
            }

            /// <summary>
            /// Retorna a lista para utilização em controles Web para listar os tipos de dominio
            /// </summary>
            public ListItem[] ListaTipoCampos
            {
                get
                {
                    return _tipoPesq.ListaTipoCampos;
                }
            }
        }
        #endregion

        #region Classes Delegadas
        /// <summary>
        /// Describes one filter for the CamposPesq2 search: the column, an optional parameter name,
        /// the field type, the search kind and one or two search values. GeraClausulaFiltro reads
        /// it to write the clause, and the provider methods read it again to bind values.
        /// </summary>
        public class Campo
        {
            protected string _NomeCampo;
            /// <summary>
            /// When null, the provider methods name the bind parameter after the column instead.
            /// </summary>
            protected string _NomeParametro;
            protected DomTipoCampo _TipoCampo;
            /// <summary>
            /// Lookup helpers used only by the ValorTipoCampo and DescricaoTipoCampo properties.
            /// </summary>
            protected TipoCampo _Tipo;
            /// <summary>
            /// Raw user text, parsed only when the search runs; null or empty turns this filter
            /// off.
            /// </summary>
            protected string _ValorPesquisa;
            /// <summary>
            /// Upper bound of a date range; read only when the search kind is Intervalo.
            /// </summary>
            protected string _ValorPesquisaFinal;
            protected DomTipoPesq _TipoPesquisa;
            /// <summary>
            /// Lookup helpers used only by the ValorTipoPesquisa and DescricaoTipoPesquisa
            /// properties.
            /// </summary>
            protected TipoPesquisa _TipoPesq;

            /// <summary>
            /// Defaults to a text field with an approximate (LIKE) search. NomeCampo stays null,
            /// which the search loops treat as the end of the field list.
            /// </summary>
            public Campo()
            {
                _Tipo = new TipoCampo();
                _TipoPesq = new TipoPesquisa();
                _TipoCampo = DomTipoCampo.Texto;
                _TipoPesquisa = DomTipoPesq.Aproximada;

            }

            /// <summary>
            /// Same defaults as the parameterless constructor, with the column name set.
            /// </summary>
            public Campo(string nome)
            {
                _NomeCampo = nome;
                _Tipo = new TipoCampo();
                _TipoPesq = new TipoPesquisa();
                _TipoCampo = DomTipoCampo.Texto;
                _TipoPesquisa = DomTipoPesq.Aproximada;
            }

            public string NomeCampo
            {
                get
                {
                    return _NomeCampo;
                }
                set
                {
                    _NomeCampo = value;
                }
            }

            public string NomeParametro
            {
                get
                {
                    return _NomeParametro;
                }
                set
                {
                    _NomeParametro = value;
                }
            }

            public string ValorPesquisa
            {
                get
                {
                    return _ValorPesquisa;
                }
                set
                {
                    _ValorPesquisa = value;
                }
            }

            public string ValorPesquisaFinal
            {
                get
                {
                    return _ValorPesquisaFinal;
                }
                set
                {
                    _ValorPesquisaFinal = value;
                }
            }

            public DomTipoCampo TipoCampo
            {
                get
                {
                    return _TipoCampo;
                }
                set
                {
                    _TipoCampo = value;
                }
            }

            public DomTipoPesq TipoPesquisa
            {
                get
                {
                    return _TipoPesquisa;
                }
                // Order matters: set TipoCampo before TipoPesquisa, because this setter checks the
                // current field type and may replace the requested kind. Changing TipoCampo
                // afterwards does not re-check the kind already stored.
                set
                {
                    // Intervalo is kept only for Data fields and otherwise silently becomes
                    // Aproximada, since only the date branch of GeraClausulaFiltro writes BETWEEN
                    // with two bounds.
                    if (value == DomTipoPesq.Intervalo)
                    {
                        if (_TipoCampo != DomTipoCampo.Data)
                        {
                            _TipoPesquisa = DomTipoPesq.Aproximada;
                        }
                        else
                        {
                            _TipoPesquisa = value;
                        }
                    }
                    else if (value == DomTipoPesq.DentroDe)
                    {
                        // DentroDe on a Texto or Data field becomes Exata, so IN lists normally
                        // reach the search only for Inteiro, Real and Monetário fields. Example: a
                        // Texto field asked for DentroDe ends up compared with "=".
                        if (_TipoCampo == DomTipoCampo.Texto || _TipoCampo == DomTipoCampo.Data)
                        {
                            _TipoPesquisa = DomTipoPesq.Exata;
                        }
                        else
                        {
                            _TipoPesquisa = value;
                        }
                    }
                    else
                    {
                        _TipoPesquisa = value;
                    }
                }
            }

            /// <summary>
            /// Numeric value of the stored search kind, e.g. 6 for Menor_Igual.
            /// </summary>
            public int ValorTipoPesquisa
            {
                get
                {
                    return _TipoPesq[_TipoPesquisa];
                }
            }

            public string DescricaoTipoPesquisa
            {
                get
                {
                    // Converts the kind to its number and then back to a member name through the
                    // same lookup helper.
                    return _TipoPesq[_TipoPesq[_TipoPesquisa]];
                }
            }

            public int ValorTipoCampo
            {
                get
                {
                    // Numeric value of the stored field type, e.g. 5 for Monetário.
                    return _Tipo[_TipoCampo];
                }
            }

            public string DescricaoTipoCampo
            {
                get
                {
                    return _Tipo[_Tipo[_TipoCampo]];
                }
            }

            public ListItem[] ListaTipoCampos
            {
                get
                {
                    return _Tipo.ListaTipoCampos;
                }
            }
        }

        /// <summary>
        /// Array-backed list of Campo slots. Its size is set at construction and grows only through
        /// the setter.
        /// </summary>
        public class Campos
        {
            /// <summary>
            /// Slots start null and are filled on first read or by the setter.
            /// </summary>
            private Campo[] _campos;

            public Campos(int Tamanho)
            {
                _campos = new Campo[Tamanho];
            }

            public Campo this[int Indice]
            {
                get
                {
                    // Reading an empty slot creates and stores a default Campo, so a read never
                    // returns null. An index at or past Length throws IndexOutOfRangeException
                    // instead of growing the array.
                    if (_campos[Indice] == null)
                    {
                        _campos[Indice] = new Campo();
                    }
                    return _campos[Indice];
                }
                set
                {
                    // Writing past the end resizes to exactly Indice + 1 and leaves any skipped
                    // slots null until read. Example: with Length 3, setting index 5 gives Length
                    // 6, with slots 3 and 4 empty.
                    if (Indice > _campos.Length - 1)
                    {
                        Array.Resize(ref _campos, Indice + 1);
                        _campos[Indice] = value;
                    }
                    else
                    {
                        _campos[Indice] = value;
                    }
                }
            }

            /// <summary>
            /// Counts every slot, filled or not. The search methods use it only as an upper bound
            /// and stop earlier, at the first Campo without a name.
            /// </summary>
            public int Count
            {
                get
                {
                    return _campos.Length;
                }
            }
        }

        /// <summary>
        /// Search values matched by position to the NomeCampos entries in CamposPesq.
        /// </summary>
        public class ValorCampos
        {
            protected System.Collections.ArrayList Valores;

            public ValorCampos()
            {
                Valores = new System.Collections.ArrayList();
            }

            public string this[int Indice]
            {
                get
                {
                    // Reading beyond the stored values throws, so each non-blank name in the older
                    // Pesquisar overloads needs a value at the same index, even a null one.
                    return (string)Valores[Indice];
                }
                set
                {
                    if (Indice > Valores.Count - 1)
                    {
                        for (int i = 0; i < Indice; i++)
                        {
                            Valores.Add("");
                        }
                        Valores.Insert(Indice, value);
                    }
                    else
                    {
                        Valores[Indice] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Holder passed to the Campo-based Pesquisar overload; ListaCampos can be replaced as a
        /// whole.
        /// </summary>
        public class CamposPesq2
        {
            protected Campos _campos;

            /// <summary>
            /// Tamanho sets the starting number of slots; the search uses only the leading named
            /// ones.
            /// </summary>
            public CamposPesq2(int Tamanho)
            {
                _campos = new Campos(Tamanho);
            }

            public Campos ListaCampos
            {
                get
                {
                    return _campos;
                }
                set
                {
                    _campos = value;
                }
            }
        }

        /// <summary>
        /// Pairs the parallel name and value lists for the older Pesquisar overloads, which match
        /// them by index.
        /// </summary>
        public class CamposPesq
        {
            protected NomeCampos NomeCampoInterno;
            protected ValorCampos ValoresInterno;

            public CamposPesq()
            {
                NomeCampoInterno = new NomeCampos();
                ValoresInterno = new ValorCampos();
            }

            public NomeCampos FieldName
            {
                get
                {
                    return NomeCampoInterno;
                }
                set
                {
                    NomeCampoInterno = value;
                }
            }

            public ValorCampos FieldValue
            {
                get
                {
                    return ValoresInterno;
                }
                set
                {
                    ValoresInterno = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a query whose filters are all LIKE comparisons against quoted literals taken from
        /// Fields. It then appends an optional extra condition and an ORDER BY, and fills dtPesq
        /// through OLE DB or Oracle. Rows are added to whatever dtPesq already holds, because
        /// nothing clears it first.
        /// </summary>
        public static void Pesquisar(DataTable dtPesq, String NomeView, CamposPesq Fields, string SelectPersonalizado, string Order, String AdicionalWherePersonalizado, string ConnectionStrings)
        {
            // The count includes blank padding names, which the loop skips.
            int contador = Fields.FieldName.Count;
            string Where = "";

            // With a custom column list the FROM target is NomeView. Otherwise NomeView is ignored
            // and the target is dtPesq.TableName, so the table must be named before the call.
            if (SelectPersonalizado != "" && SelectPersonalizado != null)
            {
                Where = " SELECT " + SelectPersonalizado + " FROM " + NomeView;
            }
            else
            {
                Where = " SELECT * FROM " + dtPesq.TableName;
            }

            string WherePesq;
            // Stays true until the first non-blank name. It decides whether the extra condition
            // starts with WHERE or AND.
            bool PrimeiroWhere = true;
            for (int i = 0; i < contador; i++)
            {
                if (Fields.FieldName[i] != string.Empty)
                {
                    if (PrimeiroWhere)
                    {
                        WherePesq = " WHERE";
                        PrimeiroWhere = false;
                    }
                    else
                    {
                        WherePesq = " AND";
                    }

                    // The value goes in as a literal: null becomes '' and each single quote is
                    // doubled. Example: name NOME with value O'Br% gives NOME LIKE 'O''Br%'.
                    // Names, SelectPersonalizado, AdicionalWherePersonalizado and Order are
                    // inserted exactly as given.
                    Where = Where + " " + WherePesq + " " + Fields.FieldName[i] + " LIKE '" + (Fields.FieldValue[i] ?? string.Empty).Replace("'", "''") + "'";
                }
            }

            // The extra condition is raw SQL, joined by WHERE when no field wrote a clause and by
            // AND otherwise.
            if (AdicionalWherePersonalizado != null && AdicionalWherePersonalizado != string.Empty)
            {
                if (PrimeiroWhere)
                {
                    Where = Where + " WHERE " + AdicionalWherePersonalizado;
                }
                else
                {
                    Where = Where + " AND " + AdicionalWherePersonalizado;
                }
            }

            if (Order != null && Order != string.Empty)
            {
                Where = Where + " ORDER BY " + Order;
            }

            // The match is case-sensitive: any connection string containing "OLEDB" goes to OLE
            // DB, and every other string goes to the Oracle client.
            if (ConnectionStrings.Contains("OLEDB"))
            {
                OleDbConnection _Connection = new OleDbConnection(ConnectionStrings);

                OleDbDataAdapter _Adapter = new OleDbDataAdapter();
                OleDbCommand _Command = new OleDbCommand();

                _Adapter.SelectCommand = _Command;
                // CommandTimeout is in seconds, so 900 allows a query to run for up to fifteen
                // minutes.
                _Adapter.SelectCommand.CommandTimeout = 900;

                _Command.Connection = _Connection;
                _Command.CommandType = CommandType.Text;
                _Command.CommandText = Where;

                // Fill runs on the open connection; the finally block closes it and disposes the
                // adapter even when Fill throws.
                _Connection.Open();
                try
                {
                    _Adapter.Fill(dtPesq);
                }
                finally
                {
                    _Connection.Close();
                    _Adapter.Dispose();
                }
            }
            else
            {
                // Same steps as the OLE DB branch, using the Oracle client types.
                OracleConnection _Connection = new OracleConnection(ConnectionStrings);

                OracleDataAdapter _Adapter = new OracleDataAdapter();
                OracleCommand _Command = new OracleCommand();

                _Adapter.SelectCommand = _Command;
                _Adapter.SelectCommand.CommandTimeout = 900;

                _Command.Connection = _Connection;
                _Command.CommandType = CommandType.Text;
                _Command.CommandText = Where;

                _Connection.Open();
                try
                {
                    _Adapter.Fill(dtPesq);
                }
                finally
                {
                    _Connection.Close();
                    _Adapter.Dispose();
                }
            }
        }

        /// <summary>
        /// Shorter form with no custom column list and no extra condition. It always reads
        /// NomeView; LIKE clause building, quoting and provider choice match the longer overload.
        /// </summary>
        public static void Pesquisar(DataTable dtPesq, String NomeView, CamposPesq Fields, string Order, string ConnectionStrings)
        {
            int contador = Fields.FieldName.Count;
            // Unlike the longer overload, the FROM target here is always NomeView, whatever
            // dtPesq.TableName is.
            string Where = " SELECT * FROM " + NomeView;
            string WherePesq;
            bool PrimeiroWhere = true;
            for (int i = 0; i < contador; i++)
            {
                if (Fields.FieldName[i] != string.Empty)
                {
                    if (PrimeiroWhere)
                    {
                        WherePesq = " WHERE";
                        PrimeiroWhere = false;
                    }
                    else
                    {
                        WherePesq = " AND";
                    }

                    Where = Where + " " + WherePesq + " " + Fields.FieldName[i] + " LIKE '" + (Fields.FieldValue[i] ?? string.Empty).Replace("'", "''") + "'";
                }
            }

            if (Order != null && Order != string.Empty)
            {
                Where = Where + " ORDER BY " + Order;
            }

            if (ConnectionStrings.Contains("OLEDB"))
            {
                OleDbConnection _Connection = new OleDbConnection(ConnectionStrings);

                OleDbDataAdapter _Adapter = new OleDbDataAdapter();
                OleDbCommand _Command = new OleDbCommand();

                _Adapter.SelectCommand = _Command;
                _Adapter.SelectCommand.CommandTimeout = 900;

                _Command.Connection = _Connection;
                _Command.CommandType = CommandType.Text;
                _Command.CommandText = Where;

                _Connection.Open();
                try
                {
                    _Adapter.Fill(dtPesq);
                }
                finally
                {
                    _Connection.Close();
                    _Adapter.Dispose();
                }
            }
            else
            {
                OracleConnection _Connection = new OracleConnection(ConnectionStrings);

                OracleDataAdapter _Adapter = new OracleDataAdapter();
                OracleCommand _Command = new OracleCommand();

                _Adapter.SelectCommand = _Command;
                _Adapter.SelectCommand.CommandTimeout = 900;

                _Command.Connection = _Connection;
                _Command.CommandType = CommandType.Text;
                _Command.CommandText = Where;

                _Connection.Open();
                try
                {
                    _Adapter.Fill(dtPesq);
                }
                finally
                {
                    _Connection.Close();
                    _Adapter.Dispose();
                }
            }
        }

        #region Pesquisa OLEDB e Oracle
        /// <summary>
        /// Maps a field type to the OLE DB parameter type used when binding. Any value outside the
        /// five named types, such as a combined flag value, falls back to VarChar.
        /// </summary>
        private static OleDbType GetTipoCampoOleDB(DomTipoCampo tipocampo)
        {
            try
            {
                if (tipocampo == DomTipoCampo.Texto)
                {
                    return OleDbType.VarChar;
                }
                else if (tipocampo == DomTipoCampo.Data)
                {
                    return OleDbType.Date;
                }
                else if (tipocampo == DomTipoCampo.Inteiro)
                {
                    return OleDbType.Integer;
                }
                else if (tipocampo == DomTipoCampo.Monetário)
                {
                    return OleDbType.Currency;
                }
                else if (tipocampo == DomTipoCampo.Real)
                {
                    return OleDbType.Decimal;
                }
                else
                {
                    return OleDbType.VarChar;
                }
            }
            catch
            {
                return OleDbType.VarChar;
            }
        }

        /// <summary>
        /// Oracle counterpart: Inteiro and Monetário both bind as Number, Real as Float, Data as
        /// DateTime, and anything else as VarChar.
        /// </summary>
        private static OracleType GetTipoCampoOracle(DomTipoCampo tipocampo)
        {
            try
            {
                if (tipocampo == DomTipoCampo.Texto)
                {
                    return OracleType.VarChar;
                }
                else if (tipocampo == DomTipoCampo.Data)
                {
                    return OracleType.DateTime;
                }
                else if (tipocampo == DomTipoCampo.Inteiro)
                {
                    return OracleType.Number;
                }
                else if (tipocampo == DomTipoCampo.Monetário)
                {
                    return OracleType.Number;
                }
                else if (tipocampo == DomTipoCampo.Real)
                {
                    return OracleType.Float;
                }
                else
                {
                    return OracleType.VarChar;
                }
            }
            catch
            {
                return OracleType.VarChar;
            }
        }

        /// <summary>
        /// Turns the comma-separated ValorPesquisa into a literal list for an IN clause. Each item
        /// is parsed or re-escaped, so only a reprinted number or a quoted string with doubled
        /// quotes reaches the SQL.
        /// </summary>
        private static string FormataListaValores(Campo cp)
        {
            // An empty list leaves the filter off: its parameter is null, and NULL keeps the IN valid.
            if (string.IsNullOrEmpty(cp.ValorPesquisa))
                return "NULL";
            // The whole value is trimmed and then each item again, so "1, 2 ,3" gives three clean
            // items. An empty item between two commas fails to parse for number types.
            string[] itens = cp.ValorPesquisa.Trim().Split(',');
            StringBuilder lista = new StringBuilder();
            for (int i = 0; i < itens.Length; i++)
            {
                string item = itens[i].Trim();
                if (i > 0)
                {
                    lista.Append(", ");
                }

                if (cp.TipoCampo == DomTipoCampo.Inteiro)
                {
                    // Parsed as Int64 with the invariant culture and printed again, so a
                    // non-number throws FormatException and only digits with an optional minus
                    // sign reach the SQL. Example: "1, 02 ,3" becomes 1, 2, 3.
                    lista.Append(Int64.Parse(item, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (cp.TipoCampo == DomTipoCampo.Real || cp.TipoCampo == DomTipoCampo.Monetário)
                {
                    // NumberStyles.Float accepts a dot decimal point and an exponent, and the
                    // value is printed back invariant: "1.50" stays 1.50 and "1e2" becomes 100. A
                    // decimal comma cannot appear, because commas split the items.
                    lista.Append(Decimal.Parse(item, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    // Text items may arrive already quoted. The outer quotes are removed and
                    // doubled quotes undone first, so the escaping below does not double them
                    // twice. Example: 'O''Br', ab becomes 'O''Br', 'ab'.
                    if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    {
                        item = item.Substring(1, item.Length - 2).Replace("''", "'");
                    }
                    lista.Append("'" + item.Replace("'", "''") + "'");
                }
            }
            return lista.ToString();
        }

        /// <summary>
        /// Returns the SQL condition for one Campo. Prefix "V" selects positional ? placeholders.
        /// Any other prefix ("@" or ":") writes named parameters: the prefix plus NomeParametro, or
        /// plus NomeCampo when NomeParametro is null or empty.
        /// </summary>
        private static string GeraClausulaFiltro(Campo cp, string prefixo)
        {
            try
            {
                // Aproximada on a non-text field keeps this "=" default, so approximate search
                // means LIKE only for Texto.
                string operacao = "=";
                if (cp.TipoPesquisa == DomTipoPesq.Aproximada)
                {
                    if (cp.TipoCampo == DomTipoCampo.Texto)
                    {
                        // LIKE adds no wildcard by itself; the provider methods append % to the
                        // bound value.
                        operacao = " LIKE ";
                    }
                }
                else if (cp.TipoPesquisa == DomTipoPesq.Exata)
                {
                    operacao = " = ";
                }
                else if (cp.TipoPesquisa == DomTipoPesq.Maior)
                {
                    operacao = " > ";
                }
                else if (cp.TipoPesquisa == DomTipoPesq.Maior_Igual)
                {
                    operacao = " >= ";
                }
                else if (cp.TipoPesquisa == DomTipoPesq.Menor)
                {
                    operacao = " < ";
                }
                else if (cp.TipoPesquisa == DomTipoPesq.Menor_Igual)
                {
                    operacao = " <= ";
                }
                else if (cp.TipoPesquisa == DomTipoPesq.DentroDe)
                {
                    // IN is followed by a literal list from FormataListaValores, not by a bound
                    // parameter.
                    operacao = " IN ";
                }
                else if (cp.TipoPesquisa == DomTipoPesq.Intervalo)
                {
                    // BETWEEN is written only in the Data branch below; Campo.TipoPesquisa turns
                    // Intervalo into Aproximada for every other type.
                    operacao = " BETWEEN ";
                }

                if (cp.TipoCampo == DomTipoCampo.Data)
                {
                    if (cp.TipoPesquisa == DomTipoPesq.Intervalo)
                    {
                        if (prefixo == "V")
                        {
                            // The positional form has exactly two ? placeholders, start then end.
                            // A null bound is replaced by the column itself, so an open side
                            // matches every row, and rows whose column is null are always kept.
                            // Example: a start set with a null end gives column BETWEEN start AND
                            // column, i.e. column >= start.
                            return "(" + cp.NomeCampo.Trim() + " IS NULL OR " + cp.NomeCampo.Trim() + operacao + " NVL(?, " + cp.NomeCampo.Trim() + ") AND NVL(?, " + cp.NomeCampo.Trim() + "))";
                        }
                        else
                        {
                            // The named form uses the parameter name for the start and the same
                            // name with a "2" suffix for the end, which is why the provider
                            // methods add a parameter named that way. There is no outer IS NULL
                            // test here, so rows whose column is null fail the BETWEEN and are
                            // dropped.
                            return cp.NomeCampo.Trim() + operacao + " COALESCE(" + prefixo + (!string.IsNullOrEmpty(cp.NomeParametro) ? cp.NomeParametro.Trim() : cp.NomeCampo.Trim()) + ", " + cp.NomeCampo.Trim() + ") AND COALESCE(" + prefixo + (!string.IsNullOrEmpty(cp.NomeParametro) ? cp.NomeParametro.Trim() : cp.NomeCampo.Trim()) + "2, " + cp.NomeCampo.Trim() + ")";
                        }
                    }
                    else
                    {
                        if (prefixo == "V")
                        {
                            // Two ? placeholders, and the OLE DB path feeds both the same value:
                            // the first is tested for null and the second is compared with the
                            // column.
                            return "(? IS NULL OR " + cp.NomeCampo.Trim() + operacao + "?)";
                        }
                        else
                        {
                            // The named form uses one parameter twice, so a single bound value
                            // serves both the null test and the comparison.
                            return "(" + prefixo + (!string.IsNullOrEmpty(cp.NomeParametro) ? cp.NomeParametro.Trim() : cp.NomeCampo.Trim()) + " IS NULL OR " + cp.NomeCampo.Trim() + operacao + prefixo + (!string.IsNullOrEmpty(cp.NomeParametro) ? cp.NomeParametro.Trim() : cp.NomeCampo.Trim()) + ")";
                        }
                    }
                }
                else
                {
                    if (cp.TipoPesquisa == DomTipoPesq.DentroDe)
                    {
                        if (prefixo == "V")
                        {
                            // Only one ? appears, because the list itself is literal; the bound
                            // value just signals that a list was given.
                            return "(? IS NULL OR " + cp.NomeCampo.Trim() + operacao + "( " + FormataListaValores(cp) + "))";
                        }
                        else
                        {
                            return "(" + prefixo + (!string.IsNullOrEmpty(cp.NomeParametro) ? cp.NomeParametro.Trim() : cp.NomeCampo.Trim()) + " IS NULL OR " + cp.NomeCampo.Trim() + operacao + "( " + FormataListaValores(cp) + "))";
                        }
                    }
                    else
                    {
                        if (prefixo == "V")
                        {
                            // Comparison used for every non-date type with any kind other than
                            // DentroDe, including LIKE for approximate text search.
                            return "(? IS NULL OR " + cp.NomeCampo + operacao + "?)";
                        }
                        else
                        {
                            return "(" + prefixo + (!string.IsNullOrEmpty(cp.NomeParametro) ? cp.NomeParametro.Trim() : cp.NomeCampo.Trim()) + " IS NULL OR " + cp.NomeCampo + operacao + prefixo + (!string.IsNullOrEmpty(cp.NomeParametro) ? cp.NomeParametro.Trim() : cp.NomeCampo.Trim()) + ")";
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure is rethrown as a plain Exception carrying only the original message.
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Entry point for the Campo-based search: picks the provider by the "OLEDB" substring, as
        /// the older overloads do. Errors from either provider come back as a plain Exception with
        /// only the message.
        /// </summary>
        public static void Pesquisar(DataTable dtPesq, String NomeView, CamposPesq2 Fields, string SelectPersonalizado, string Order, String AdicionalWherePersonalizado, string ConnectionStrings)
        {
            try
            {
                if (ConnectionStrings.Contains("OLEDB"))
                {
                    PesquisarProviderOleDB(dtPesq, NomeView, Fields, SelectPersonalizado, Order, AdicionalWherePersonalizado, ConnectionStrings);
                }
                else
                {
                    PesquisarProviderOracle(dtPesq, NomeView, Fields, SelectPersonalizado, Order, AdicionalWherePersonalizado, ConnectionStrings);
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Builds the filtered query and binds its parameters for OLE DB in two passes over the
        /// same fields. The first pass writes the clauses. The second adds exactly two parameters
        /// per field in field order, because positional ? placeholders are matched by position and
        /// most clause forms contain two of them.
        /// </summary>
        private static void PesquisarProviderOleDB(DataTable dtPesq, String NomeView, CamposPesq2 Fields, string SelectPersonalizado, string Order, String AdicionalWherePersonalizado, string ConnectionStrings)
        {
            try
            {
                OleDbConnection _Connection = new OleDbConnection(ConnectionStrings);

                OleDbDataAdapter _Adapter = new OleDbDataAdapter();
                OleDbCommand _Command = new OleDbCommand();

                _Adapter.SelectCommand = _Command;
                _Adapter.SelectCommand.CommandTimeout = 900;

                _Command.Connection = _Connection;
                _Command.CommandType = CommandType.Text;

                // Starts at the slot count and is cut to the index of the first unnamed Campo. The
                // second pass and the extra-condition check therefore see the same number of
                // fields.
                int contador = Fields.ListaCampos.Count;
                StringBuilder Where = new StringBuilder();
                if (SelectPersonalizado != "" && SelectPersonalizado != null)
                {
                    Where.Append(" SELECT " + SelectPersonalizado + " FROM " + NomeView);
                }
                else
                {
                    // As in the older overload, NomeView is the FROM target only when a custom
                    // column list is given.
                    Where.Append(" SELECT * FROM " + dtPesq.TableName);
                }


                string WherePesq;
                bool PrimeiroWhere = true;
                // The connection is opened before any SQL is written, because the placeholder
                // style depends on its Provider string.
                _Connection.Open();
                try
                {
                    string provider = _Connection.Provider;
                    string nomeParametro;
                    StringBuilder sbPrefixoParametros = new StringBuilder();

                    // Only this exact provider string selects positional ? placeholders (prefix
                    // V); every other provider gets named @ parameters.
                    if (provider == "OraOLEDB.Oracle.1")
                        sbPrefixoParametros.Append("V");
                    else
                        sbPrefixoParametros.Append("@");

                    for (int i = 0; i < contador; i++)
                    {
                        // Reading an empty slot through Campos creates a default Campo with a null
                        // name, so the first unnamed slot ends the list. Example: with slots 0 and
                        // 2 named and slot 1 not, only slot 0 is used and contador becomes 1.
                        if (Fields.ListaCampos[i].NomeCampo == string.Empty || Fields.ListaCampos[i].NomeCampo == null)
                        {
                            contador = i;
                            break;
                        }

                        if (PrimeiroWhere)
                        {
                            WherePesq = " WHERE";
                            PrimeiroWhere = false;
                        }
                        else
                        {
                            WherePesq = " AND";
                        }

                        Where.Append(" " + WherePesq + " " + GeraClausulaFiltro(Fields.ListaCampos[i], sbPrefixoParametros.ToString()));
                    }

                    if (AdicionalWherePersonalizado != null && AdicionalWherePersonalizado != string.Empty)
                    {
                        // contador is 0 exactly when no field clause was written, so this chooses
                        // between WHERE and AND.
                        if (contador == 0)
                        {
                            Where.Append(" WHERE " + AdicionalWherePersonalizado);
                        }
                        else
                        {
                            Where.Append(" AND " + AdicionalWherePersonalizado);
                        }
                    }

                    if (Order != null && Order != string.Empty)
                    {
                        Where.Append(" ORDER BY " + Order);
                    }

                    // The SQL text is fixed here; the values are supplied afterwards only as
                    // parameters.
                    _Command.CommandText = Where.ToString();

                    // Walks the same fields in the same order as the first pass, which keeps
                    // positional binding aligned with the placeholders in the text.
                    for (int i = 0; i < contador; i++)
                    {
                        if (Fields.ListaCampos[i].NomeCampo == string.Empty || Fields.ListaCampos[i].NomeCampo == null)
                        {
                            contador = i;
                            break;
                        }

                        // With positional placeholders the name only identifies the parameter
                        // within the collection, so an @ name is built for the lookups below. The
                        // name part is NomeParametro when it is not null, otherwise NomeCampo.
                        if (sbPrefixoParametros.ToString() == "V")
                            nomeParametro = "@" + (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());
                        else
                            nomeParametro = sbPrefixoParametros.ToString() + (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());

                        // Text parameters are declared with size 200; other types take the
                        // provider's default size.
                        if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Texto)
                        {
                            _Command.Parameters.Add(nomeParametro, GetTipoCampoOleDB(Fields.ListaCampos[i].TipoCampo), 200);
                            // The "2" parameter is added for every field, so each field takes two
                            // positional slots. It holds the end bound for date ranges and a copy
                            // of the first value everywhere else.
                            _Command.Parameters.Add(nomeParametro + "2", GetTipoCampoOleDB(Fields.ListaCampos[i].TipoCampo), 200);
                        }
                        else
                        {
                            _Command.Parameters.Add(nomeParametro, GetTipoCampoOleDB(Fields.ListaCampos[i].TipoCampo));
                            _Command.Parameters.Add(nomeParametro + "2", GetTipoCampoOleDB(Fields.ListaCampos[i].TipoCampo));
                        }

                        _Command.Parameters[nomeParametro].SourceColumn = (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());
                        _Command.Parameters[nomeParametro + "2"].SourceColumn = (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());

                        try
                        {
                            // A non-empty value is parsed by field type. Dates and decimals use
                            // the current culture, so the accepted formats follow the thread's
                            // culture.
                            if (Fields.ListaCampos[i].ValorPesquisa != string.Empty && Fields.ListaCampos[i].ValorPesquisa != null)
                            {
                                if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Data)
                                {
                                    // Both parameters get the start date, so the plain comparison
                                    // receives it twice. For Intervalo the second is then
                                    // overwritten with the end date, or with DBNull for an open
                                    // end.
                                    _Command.Parameters[nomeParametro].Value = Convert.ToDateTime(Fields.ListaCampos[i].ValorPesquisa.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                                    _Command.Parameters[nomeParametro + "2"].Value = Convert.ToDateTime(Fields.ListaCampos[i].ValorPesquisa.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                                    if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.Intervalo)
                                    {
                                        if (Fields.ListaCampos[i].ValorPesquisaFinal != string.Empty && Fields.ListaCampos[i].ValorPesquisaFinal != null)
                                        {
                                            _Command.Parameters[nomeParametro + "2"].Value = Convert.ToDateTime(Fields.ListaCampos[i].ValorPesquisaFinal.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                                        }
                                        else
                                        {
                                            _Command.Parameters[nomeParametro + "2"].Value = DBNull.Value;
                                        }
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Inteiro)
                                {
                                    // For DentroDe the list is already in the SQL, so no number is
                                    // parsed here; the check below sets the value.
                                    if (Fields.ListaCampos[i].TipoPesquisa != DomTipoPesq.DentroDe)
                                    {
                                        // Int32.Parse uses the current culture; a value with a
                                        // decimal point throws FormatException and one outside the
                                        // Int32 range throws OverflowException.
                                        _Command.Parameters[nomeParametro].Value = Int32.Parse(Fields.ListaCampos[i].ValorPesquisa);
                                        _Command.Parameters[nomeParametro + "2"].Value = Int32.Parse(Fields.ListaCampos[i].ValorPesquisa);
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Monetário)
                                {
                                    if (Fields.ListaCampos[i].TipoPesquisa != DomTipoPesq.DentroDe)
                                    {
                                        // Monetário and Real both bind a decimal parsed with the
                                        // current culture's separators.
                                        _Command.Parameters[nomeParametro].Value = Convert.ToDecimal(Fields.ListaCampos[i].ValorPesquisa);
                                        _Command.Parameters[nomeParametro + "2"].Value = Convert.ToDecimal(Fields.ListaCampos[i].ValorPesquisa);
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Real)
                                {
                                    if (Fields.ListaCampos[i].TipoPesquisa != DomTipoPesq.DentroDe)
                                    {
                                        _Command.Parameters[nomeParametro].Value = Convert.ToDecimal(Fields.ListaCampos[i].ValorPesquisa);
                                        _Command.Parameters[nomeParametro + "2"].Value = Convert.ToDecimal(Fields.ListaCampos[i].ValorPesquisa);
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.Aproximada)
                                {
                                    // A % is appended unless the user already typed one anywhere.
                                    // So "Sil" becomes "Sil%" for a prefix match, while "%Sil" is
                                    // bound as typed and is not trimmed.
                                    _Command.Parameters[nomeParametro].Value = (Fields.ListaCampos[i].ValorPesquisa.Contains("%") ? Fields.ListaCampos[i].ValorPesquisa : Fields.ListaCampos[i].ValorPesquisa.Trim() + "%");
                                    _Command.Parameters[nomeParametro + "2"].Value = (Fields.ListaCampos[i].ValorPesquisa.Contains("%") ? Fields.ListaCampos[i].ValorPesquisa : Fields.ListaCampos[i].ValorPesquisa.Trim() + "%");
                                }
                                else
                                {
                                    // Any other text search binds the trimmed value as given.
                                    _Command.Parameters[nomeParametro].Value = Fields.ListaCampos[i].ValorPesquisa.Trim();
                                    _Command.Parameters[nomeParametro + "2"].Value = Fields.ListaCampos[i].ValorPesquisa.Trim();
                                }
                                // A number list is written into the clause; its parameter only turns the filter on.
                                if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.DentroDe && Fields.ListaCampos[i].TipoCampo != DomTipoCampo.Texto)
                                    _Command.Parameters[nomeParametro].Value = Fields.ListaCampos[i].ValorPesquisa.Split(',').Length;
                            }
                            else
                            {
                                // Empty start value. For Intervalo the start is bound as null,
                                // which opens the lower bound, while the end may still come from
                                // ValorPesquisaFinal, so a range with only an end date matches
                                // everything up to it.
                                if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.Intervalo)
                                {
                                    _Command.Parameters[nomeParametro].Value = DBNull.Value;
                                    if (Fields.ListaCampos[i].ValorPesquisaFinal != string.Empty && Fields.ListaCampos[i].ValorPesquisaFinal != null)
                                    {
                                        _Command.Parameters[nomeParametro + "2"].Value = Convert.ToDateTime(Fields.ListaCampos[i].ValorPesquisaFinal.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                                    }
                                    else
                                    {
                                        _Command.Parameters[nomeParametro + "2"].Value = DBNull.Value;
                                    }
                                }
                                else
                                {
                                    // Both placeholders are null, so the clause's null test is
                                    // true and this field does not filter.
                                    _Command.Parameters[nomeParametro].Value = DBNull.Value;
                                    _Command.Parameters[nomeParametro + "2"].Value = DBNull.Value;
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            // A value that does not parse stops the search instead of leaving the filter out.
                            throw new Exception(err.Message);
                        }
                    }

                    // Runs only after every parameter has a value; rows are added to dtPesq's
                    // existing contents.
                    _Adapter.Fill(dtPesq);
                }
                finally
                {
                    // Closed and disposed on every path, including the parse failures rethrown
                    // above.
                    _Connection.Close();
                    _Adapter.Dispose();
                }
            }
            catch (Exception err)
            {
                // Rethrown as a plain Exception with only the message, as in the other entry
                // points.
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Same two-pass build for the Oracle client, using named :parameters. A named parameter
        /// serves every place its name appears, so non-date fields get one parameter. A second one,
        /// suffixed "2", is added for date fields that have a start value and for Intervalo
        /// searches without one.
        /// </summary>
        private static void PesquisarProviderOracle(DataTable dtPesq, String NomeView, CamposPesq2 Fields, string SelectPersonalizado, string Order, String AdicionalWherePersonalizado, string ConnectionStrings)
        {
            try
            {
                OracleConnection _Connection = new OracleConnection(ConnectionStrings);

                OracleDataAdapter _Adapter = new OracleDataAdapter();
                OracleCommand _Command = new OracleCommand();

                _Adapter.SelectCommand = _Command;
                _Adapter.SelectCommand.CommandTimeout = 900;

                _Command.Connection = _Connection;
                _Command.CommandType = CommandType.Text;

                // Cut to the index of the first unnamed Campo, exactly as in the OLE DB path.
                int contador = Fields.ListaCampos.Count;
                StringBuilder Where = new StringBuilder();
                if (SelectPersonalizado != "" && SelectPersonalizado != null)
                {
                    Where.Append(" SELECT " + SelectPersonalizado + " FROM " + NomeView);
                }
                else
                {
                    Where.Append(" SELECT * FROM " + dtPesq.TableName);
                }

                string WherePesq;
                bool PrimeiroWhere = true;
                // Opened before the SQL is built, as in the OLE DB path, although the prefix here
                // is always ":".
                _Connection.Open();
                try
                {
                    string nomeParametro;

                    for (int i = 0; i < contador; i++)
                    {
                        if (Fields.ListaCampos[i].NomeCampo == string.Empty || Fields.ListaCampos[i].NomeCampo == null)
                        {
                            contador = i;
                            break;
                        }

                        if (PrimeiroWhere)
                        {
                            WherePesq = " WHERE";
                            PrimeiroWhere = false;
                        }
                        else
                        {
                            WherePesq = " AND";
                        }

                        // The colon prefix makes GeraClausulaFiltro write named placeholders only;
                        // it never writes ? on this path.
                        Where.Append(" " + WherePesq + " " + GeraClausulaFiltro(Fields.ListaCampos[i], ":"));
                    }

                    if (AdicionalWherePersonalizado != null && AdicionalWherePersonalizado != string.Empty)
                    {
                        if (contador == 0)
                        {
                            Where.Append(" WHERE " + AdicionalWherePersonalizado);
                        }
                        else
                        {
                            Where.Append(" AND " + AdicionalWherePersonalizado);
                        }
                    }

                    if (Order != null && Order != string.Empty)
                    {
                        Where.Append(" ORDER BY " + Order);
                    }

                    _Command.CommandText = Where.ToString();

                    for (int i = 0; i < contador; i++)
                    {
                        if (Fields.ListaCampos[i].NomeCampo == string.Empty || Fields.ListaCampos[i].NomeCampo == null)
                        {
                            contador = i;
                            break;
                        }

                        // The colon is part of the name used to add and look up the parameter,
                        // matching the text written into the clause. The name part is
                        // NomeParametro when it is not null, otherwise NomeCampo.
                        nomeParametro = ":" + (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());

                        _Command.Parameters.Add(nomeParametro, GetTipoCampoOracle(Fields.ListaCampos[i].TipoCampo));
                        _Command.Parameters[nomeParametro].SourceColumn = (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());

                        try
                        {
                            if (Fields.ListaCampos[i].ValorPesquisa != string.Empty && Fields.ListaCampos[i].ValorPesquisa != null)
                            {
                                if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Data)
                                {
                                    // Date parsed with the current culture, as in the OLE DB path.
                                    _Command.Parameters[nomeParametro].Value = Convert.ToDateTime(Fields.ListaCampos[i].ValorPesquisa.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                                    // The end-bound parameter is added for every date field with a
                                    // start value. For Intervalo it then receives
                                    // ValorPesquisaFinal or DBNull.
                                    _Command.Parameters.Add(nomeParametro + "2", GetTipoCampoOracle(Fields.ListaCampos[i].TipoCampo));
                                    _Command.Parameters[nomeParametro + "2"].SourceColumn = (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());
                                    if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.Intervalo)
                                    {
                                        if (Fields.ListaCampos[i].ValorPesquisaFinal != string.Empty && Fields.ListaCampos[i].ValorPesquisaFinal != null)
                                        {
                                            _Command.Parameters[nomeParametro + "2"].Value = Convert.ToDateTime(Fields.ListaCampos[i].ValorPesquisaFinal.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                                        }
                                        else
                                        {
                                            _Command.Parameters[nomeParametro + "2"].Value = DBNull.Value;
                                        }
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Inteiro)
                                {
                                    // As in the OLE DB path, a DentroDe list is literal in the SQL
                                    // and only the check below sets the value.
                                    if (Fields.ListaCampos[i].TipoPesquisa != DomTipoPesq.DentroDe)
                                    {
                                        _Command.Parameters[nomeParametro].Value = Int32.Parse(Fields.ListaCampos[i].ValorPesquisa);
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Monetário)
                                {
                                    if (Fields.ListaCampos[i].TipoPesquisa != DomTipoPesq.DentroDe)
                                    {
                                        _Command.Parameters[nomeParametro].Value = Convert.ToDecimal(Fields.ListaCampos[i].ValorPesquisa);
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoCampo == DomTipoCampo.Real)
                                {
                                    if (Fields.ListaCampos[i].TipoPesquisa != DomTipoPesq.DentroDe)
                                    {
                                        _Command.Parameters[nomeParametro].Value = Convert.ToDecimal(Fields.ListaCampos[i].ValorPesquisa);
                                    }
                                }
                                else if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.Aproximada)
                                {
                                    // Same % rule as the OLE DB path: a % is appended only when
                                    // the value has none.
                                    _Command.Parameters[nomeParametro].Value = (Fields.ListaCampos[i].ValorPesquisa.Contains("%") ? Fields.ListaCampos[i].ValorPesquisa : Fields.ListaCampos[i].ValorPesquisa.Trim() + "%");
                                }
                                else
                                {
                                    _Command.Parameters[nomeParametro].Value = Fields.ListaCampos[i].ValorPesquisa.Trim();
                                }
                                // A number list is written into the clause; its parameter only turns the filter on.
                                if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.DentroDe && Fields.ListaCampos[i].TipoCampo != DomTipoCampo.Texto)
                                    _Command.Parameters[nomeParametro].Value = Fields.ListaCampos[i].ValorPesquisa.Split(',').Length;
                            }
                            else
                            {
                                if (Fields.ListaCampos[i].TipoPesquisa == DomTipoPesq.Intervalo)
                                {
                                    // A null start opens the lower bound. The end parameter is
                                    // created here because the value branch above, which normally
                                    // adds it, did not run.
                                    _Command.Parameters[nomeParametro].Value = DBNull.Value;
                                    _Command.Parameters.Add(nomeParametro + "2", GetTipoCampoOracle(Fields.ListaCampos[i].TipoCampo));
                                    _Command.Parameters[nomeParametro + "2"].SourceColumn = (Fields.ListaCampos[i].NomeParametro != null ? Fields.ListaCampos[i].NomeParametro.Trim() : Fields.ListaCampos[i].NomeCampo.Trim());
                                    if (Fields.ListaCampos[i].ValorPesquisaFinal != string.Empty && Fields.ListaCampos[i].ValorPesquisaFinal != null)
                                    {
                                        _Command.Parameters[nomeParametro + "2"].Value = Convert.ToDateTime(Fields.ListaCampos[i].ValorPesquisaFinal.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                                    }
                                    else
                                    {
                                        _Command.Parameters[nomeParametro + "2"].Value = DBNull.Value;
                                    }
                                }
                                else
                                {
                                    // A null value disables the filter through the clause's IS
                                    // NULL test.
                                    _Command.Parameters[nomeParametro].Value = DBNull.Value;
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            // A value that does not parse stops the search instead of leaving the filter out.
                            throw new Exception(err.Message);
                        }
                    }

                    // Runs after all parameters are bound; rows are added to dtPesq's existing
                    // contents.
                    _Adapter.Fill(dtPesq);
                }
                finally
                {
                    // Closed and disposed on every path, including parse failures rethrown above.
                    _Connection.Close();
                    _Adapter.Dispose();
                }
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #endregion
    }
}

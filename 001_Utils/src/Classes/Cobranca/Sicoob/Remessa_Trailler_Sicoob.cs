/*
 * Builds the closing record of a Sicoob CNAB 400 remittance file. LoadStruct stores the layout and
 * the record number, forcing the record type to its fixed value for CNAB 400. Reading linha calls
 * WriteLine, which rebuilds the text from the current values on every read.
 */
using System;
using Utils.Classes;
using Utils;

namespace Utils.Classes.Cobranca.Sicoob
{
    /// <summary>
    /// CNAB 400 trailer record: type 9, 393 blanks, and a 6-digit sequence number, 400 characters
    /// in total.
    /// </summary>
    public struct Remessa_Trailler_Sicoob
    {
        #region Propriedades - Trailler

        /// <summary>
        /// Identificação do Registro Trailler 001 Numérico 9
        /// </summary>
        public int _01identificacaoRegistro
        {
            get;
            set;
        }

        /// <summary>
        /// Nº Seqüencial do Registro 002 Numérico Número seqüencial no arquivo, iniciando de 1 até o valor que tenha sido gerado
        /// </summary>
        public int _02numeroSequencialRegistro
        {
            // The caller supplies this as the running line count of the file; it is written
            // zero-filled to 6 digits, e.g. 25 becomes 000025.
            get;
            set;
        }

        /// <summary>
        /// Only CNAB_400 makes WriteLine produce text; any other value gives an empty linha.
        /// </summary>
        public EnumCobranca.CNAB cnab
        {
            get;
            set;
        }

        /// <summary>
        /// Linha Completa do Arquivo.
        /// </summary>
        public string linha
        {
            get { return this.WriteLine(); }
        }
        #endregion

        /// <summary>
        /// As a struct method it changes only the variable it is called on, not any copy of it.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, int numeroSequencialRegistro)
        {
            if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
            {
                // For CNAB 400 the record type is always forced to 9, whatever value is passed.
                identificacaoRegistro = 9;
            }

            this.cnab = cnabModelo;
            this._01identificacaoRegistro = identificacaoRegistro;
            this._02numeroSequencialRegistro = numeroSequencialRegistro;
        }

        #region Métodos

        /// <summary>
        /// Write Line
        /// </summary>
        /// <returns>Devolve uma linha do Arquivo CNAB.</returns>
        private string WriteLine()
        {
            try
            {
                System.Text.StringBuilder strLinha = new System.Text.StringBuilder();
                //CNAB 400
                if (this.cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    // Appended as decimal text, so it fills one column only while it stays a
                    // single digit, as the forced 9 does.
                    strLinha.Append(this._01identificacaoRegistro);
                    strLinha.Append(string.Empty.PadRight(393, ' '));
                    // The sequence number is not cut, so values over 999999 lengthen the record.
                    strLinha.Append(this._02numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                }

                return strLinha.ToString();
            }
            catch (Exception ex)
            {
                // A failure here is rethrown as a plain Exception with the same message.
                throw new Exception(ex.Message);
            }
        }
        #endregion

    }
}

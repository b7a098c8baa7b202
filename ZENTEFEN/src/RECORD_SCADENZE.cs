/*
 * Wraps one fixed-size packed record exchanged as raw bytes: Carica unmarshals received bytes into
 * the private struct through util.byte_to_struct, and Scarica marshals it back through
 * util.struct_to_byte. Each property reads or writes a single struct field, with util converting
 * text fields to and from fixed byte arrays and timestamps to and from Unix seconds, and Convert
 * handling single-byte characters. Property changes touch only this object's struct until Scarica
 * is called, and before the first Carica the struct's array fields are null, as in any default
 * struct.
 */
using System;
using System.Runtime.InteropServices;

namespace ZENTEFEN
{
    /// <summary>
    /// Every property maps onto exactly one field of _scadenze, so the struct layout, not the
    /// property order, decides the byte positions.
    /// </summary>
    public class RECORD_SCADENZE
    {
        // All structs must be padded to 240 bytes, since that's the size in files
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 240, CharSet = CharSet.Auto)]
        struct _scadenze
        {
            // char
            public byte _pagato;
            // char
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] _data_scadenza;
            // char
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] _utente;
            // Time in unix format (seconds since UTC 1-1-1970)
            public UInt32 _data_doc;
            // Time in unix format (seconds since UTC 1-1-1970)
            public UInt32 _data_reg;
            // Time in unix format (seconds since UTC 1-1-1970)
            public UInt32 _data_pag;
            // Time in unix format (seconds since UTC 1-1-1970)
            public UInt32 _data_disp_pag;
            // Time in unix format (seconds since UTC 1-1-1970)
            public UInt32 _data_valuta;
            // double
            public double _imp_dapag;
            // double
            public double _imp_pagato;
            // double
            public double _spese_pag;
            // int
            public int _prima_nota;
            // int
            public int _rif_doc;
            // int
            public int _nrec;
            // int
            public int _operatore;
            // int
            public int _tipo_pag;
            // int
            public int _banca;
            // char
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
            public byte[] _descr;
            // char
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
            public byte[] _nota;
            // char
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public byte[] _num_doc;
            // char
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public byte[] _num_docpag;
            // char
            public byte _tratta;
            // char
            public byte _cassa;
            // char
            public byte _tipo_doc;
            // char
            public byte _bloccato;
            // char
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
            public byte[] _reserved;
        };
        /// <summary>
        /// With Pack = 1 the fields sum to exactly 240 bytes: 16 of leading characters, 20 of
        /// timestamps, 24 of doubles, 24 of ints, 124 of text, 4 flag bytes and 28 reserved. The
        /// Size attribute therefore adds no trailing padding.
        /// </summary>
        private _scadenze record_scadenze;

        /// <summary>
        /// Convert.ToByte(char) throws OverflowException for a character code above 255, so only
        /// single-byte characters can be stored, and the getter maps the byte back to the character
        /// with the same code.
        /// </summary>
        public char pagato
        {
            set { record_scadenze._pagato = Convert.ToByte(value); }
            get { return Convert.ToChar(record_scadenze._pagato); }
        }
        /// <summary>
        /// Text properties pass the field by ref to util.string_to_bytearray, so the helper may
        /// fill the struct's own array or replace it; each field's capacity is its SizeConst, 8
        /// bytes here.
        /// </summary>
        public string data_scadenza
        {
            set { util.string_to_bytearray(value, ref record_scadenze._data_scadenza); }
            get { return util.bytearray_to_string(record_scadenze._data_scadenza); }
        }
        public string utente
        {
            set { util.string_to_bytearray(value, ref record_scadenze._utente); }
            get { return util.bytearray_to_string(record_scadenze._utente); }
        }
        /// <summary>
        /// Each timestamp is held as a UInt32 count of seconds, so only values from 0 to 4294967295
        /// fit; the DateTime conversion in both directions is done by util.
        /// </summary>
        public DateTime data_doc
        {
            set { record_scadenze._data_doc = util.UnixTimestampFromDateTime(value); }
            get { return util.DateTimeFromUnixTimestamp(record_scadenze._data_doc); }
        }
        public DateTime data_reg
        {
            set { record_scadenze._data_reg = util.UnixTimestampFromDateTime(value); }
            get { return util.DateTimeFromUnixTimestamp(record_scadenze._data_reg); }
        }
        public DateTime data_pag
        {
            set { record_scadenze._data_pag = util.UnixTimestampFromDateTime(value); }
            get { return util.DateTimeFromUnixTimestamp(record_scadenze._data_pag); }
        }
        public DateTime data_disp_pag
        {
            set { record_scadenze._data_disp_pag = util.UnixTimestampFromDateTime(value); }
            get { return util.DateTimeFromUnixTimestamp(record_scadenze._data_disp_pag); }
        }
        public DateTime data_valuta
        {
            set { record_scadenze._data_valuta = util.UnixTimestampFromDateTime(value); }
            get { return util.DateTimeFromUnixTimestamp(record_scadenze._data_valuta); }
        }
        /// <summary>
        /// Double fields are stored as given, with no rounding or conversion, 8 bytes each in the
        /// packed layout.
        /// </summary>
        public double imp_dapag
        {
            set { record_scadenze._imp_dapag = value; }
            get { return record_scadenze._imp_dapag; }
        }
        public double imp_pagato
        {
            set { record_scadenze._imp_pagato = value; }
            get { return record_scadenze._imp_pagato; }
        }
        public double spese_pag
        {
            set { record_scadenze._spese_pag = value; }
            get { return record_scadenze._spese_pag; }
        }
        /// <summary>
        /// Int fields pass through unchanged and take 4 bytes each in the packed layout.
        /// </summary>
        public int prima_nota
        {
            set { record_scadenze._prima_nota = value; }
            get { return record_scadenze._prima_nota; }
        }
        public int rif_doc
        {
            set { record_scadenze._rif_doc = value; }
            get { return record_scadenze._rif_doc; }
        }
        public int nrec
        {
            set { record_scadenze._nrec = value; }
            get { return record_scadenze._nrec; }
        }
        public int operatore
        {
            set { record_scadenze._operatore = value; }
            get { return record_scadenze._operatore; }
        }
        public int tipo_pag
        {
            set { record_scadenze._tipo_pag = value; }
            get { return record_scadenze._tipo_pag; }
        }
        public int banca
        {
            set { record_scadenze._banca = value; }
            get { return record_scadenze._banca; }
        }
        public string descr
        {
            set { util.string_to_bytearray(value, ref record_scadenze._descr); }
            get { return util.bytearray_to_string(record_scadenze._descr); }
        }
        public string nota
        {
            set { util.string_to_bytearray(value, ref record_scadenze._nota); }
            get { return util.bytearray_to_string(record_scadenze._nota); }
        }
        public string num_doc
        {
            set { util.string_to_bytearray(value, ref record_scadenze._num_doc); }
            get { return util.bytearray_to_string(record_scadenze._num_doc); }
        }
        public string num_docpag
        {
            set { util.string_to_bytearray(value, ref record_scadenze._num_docpag); }
            get { return util.bytearray_to_string(record_scadenze._num_docpag); }
        }
        /// <summary>
        /// This one-byte field is exposed as a string: the setter hands the string to
        /// util.string_to_byte, and the getter always returns a one-character string, so a zero
        /// byte reads back as a string holding the character with code 0.
        /// </summary>
        public string tratta
        {
            set { util.string_to_byte(value, ref record_scadenze._tratta); }
            get { return Convert.ToChar(record_scadenze._tratta).ToString(); }
        }
        public string cassa
        {
            set { util.string_to_byte(value, ref record_scadenze._cassa); }
            get { return Convert.ToChar(record_scadenze._cassa).ToString(); }
        }
        public string tipo_doc
        {
            set { util.string_to_byte(value, ref record_scadenze._tipo_doc); }
            get { return Convert.ToChar(record_scadenze._tipo_doc).ToString(); }
        }
        public string bloccato
        {
            set { util.string_to_byte(value, ref record_scadenze._bloccato); }
            get { return Convert.ToChar(record_scadenze._bloccato).ToString(); }
        }
        /// <summary>
        /// The 28 reserved bytes are exposed like the text fields, so Scarica sends back whatever
        /// was loaded or set here.
        /// </summary>
        public string reserved
        {
            set { util.string_to_bytearray(value, ref record_scadenze._reserved); }
            get { return util.bytearray_to_string(record_scadenze._reserved); }
        }

        /// <summary>
        /// Replaces the whole struct from the received bytes, so every property reflects the new
        /// data at once; how an array other than 240 bytes long is handled is up to
        /// util.byte_to_struct.
        /// </summary>
        public void Carica(byte[] dati_ricevuti)
        {
            record_scadenze = (_scadenze)util.byte_to_struct(dati_ricevuti, typeof(_scadenze));
        }

        /// <summary>
        /// Marshals the current struct back to bytes, including every property change made since
        /// Carica.
        /// </summary>
        public byte[] Scarica()
        {
            return util.struct_to_byte(record_scadenze);
        }
    }
}

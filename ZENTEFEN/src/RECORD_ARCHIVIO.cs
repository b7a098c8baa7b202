/*
 * Wraps one fixed-width catalogue record of 640 bytes. Carica unpacks a received byte array into
 * the private _archivio struct held in dati, and Scarica packs that struct back into bytes.
 * Between the two, the properties read and write its fields through util conversion helpers. No
 * property caches anything: every get converts the raw bytes again, and every set writes straight
 * into dati, so edits made through properties appear in the output of a later Scarica.
 * ArcCategoria derives a display label from several fields using a fixed order of checks. Carica
 * has to run before the properties are used, since until then every array field in dati is null.
 */
using System;
using System.Runtime.InteropServices;

namespace ZENTEFEN
{
    /// <summary>
    /// Each instance owns exactly one record in dati. A second Carica replaces all of it, including
    /// any property edits not yet taken out with Scarica.
    /// </summary>
    public class RECORD_ARCHIVIO
    {
        #region Metodi pubblici

        /// <summary>
        /// Builds a new _archivio from the received bytes through util.byte_to_struct and stores it
        /// in dati. It returns this, so a caller can load a record and read a property in one
        /// expression, such as new RECORD_ARCHIVIO().Carica(bytes).categoria.
        /// </summary>
        public RECORD_ARCHIVIO Carica(byte[] dati_ricevuti)
        {
            // Field positions are fixed by the _archivio layout below, where _primario starts at
            // offset 0 and _lf sits at offset 639.
            dati = (_archivio)util.byte_to_struct(dati_ricevuti, typeof(_archivio));
            return this;
        }

        /// <summary>
        /// Serialises the current dati, with every change made through the setters, back into a
        /// byte array. aperto, totale_record and numero_record live outside dati and are not part
        /// of the result.
        /// </summary>
        public byte[] Scarica()
        {
            return util.struct_to_byte(dati);
        }

        #endregion

        #region Proprietà ereditate dalla struttura descrittiva di un farmaco

        /// <summary>
        /// Six bytes at offset 0. ArcCategoria passes this value to ProdottoContoASL, which looks
        /// only at its first character.
        /// </summary>
        public string primario
        {
            get
            {
                // Each read runs the util helper again on the raw bytes, so a value set a moment
                // earlier is seen by the next get.
                return (util.bytearray_to_string(dati._primario));
            }
            set
            {
                // dati._primario is passed by ref so the helper can fill or replace the array
                // inside the struct this instance holds. Because dati is a field, the ref reaches
                // the stored struct and not a copy.
                util.string_to_bytearray(value, ref dati._primario);
            }
        }

        /// <summary>
        /// Nine bytes at offset 6, using the same conversion pair as primario.
        /// </summary>
        public string minsan
        {
            get
            {
                return util.bytearray_to_string(dati._minsan);
            }
            set
            {
                util.string_to_bytearray(value, ref dati._minsan);
            }
        }

        /// <summary>
        /// Thirty bytes at offset 15, the widest field in the record.
        /// </summary>
        public string descr
        {
            get
            {
                return (util.bytearray_to_string(dati._descr));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._descr);
            }
        }

        /// <summary>
        /// Reads the nine bytes at offset 45 as a double with no scaling. Whatever
        /// bytearray_to_double yields is returned as is, unlike prezzo_pers and the other
        /// properties further down that divide by 100.
        /// </summary>
        public double prezzo
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo));
            }
            set
            {
                util.double_to_bytearray(value, ref dati._prezzo);
            }
        }

        /// <summary>
        /// Backed by one byte at offset 54 rather than an array, so it uses the byte_to_string and
        /// string_to_byte pair. The same holds for every property whose field is a single byte,
        /// such as categoria and sigle_ssn.
        /// </summary>
        public string tipo_prezzo
        {
            get
            {
                return (util.byte_to_string(dati._tipo_prezzo));
            }
            set
            {
                // _tipo_prezzo is a byte, a value type, so without ref the helper would change
                // only its own copy and the record would keep the old value.
                util.string_to_byte(value, ref dati._tipo_prezzo);
            }
        }

        /// <summary>
        /// Six bytes at offset 55. Every vig_ field in this record is six bytes wide.
        /// </summary>
        public string vig_prezzo
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo);
            }
        }

        /// <summary>
        /// Five bytes at offset 61, exposed as a string with no numeric conversion applied.
        /// </summary>
        public string iva
        {
            get
            {
                return (util.bytearray_to_string(dati._iva));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._iva);
            }
        }

        public string sost
        {
            get
            {
                return (util.bytearray_to_string(dati._sost));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._sost);
            }
        }

        /// <summary>
        /// Thirteen bytes at offset 72. ean1 and ean2 follow at offsets 85 and 98 with the same
        /// width and conversion, so the three are independent slots.
        /// </summary>
        public string ean
        {
            get
            {
                return (util.bytearray_to_string(dati._ean));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._ean);
            }
        }

        public string ean1
        {
            get
            {
                return (util.bytearray_to_string(dati._ean1));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._ean1);
            }
        }

        public string ean2
        {
            get
            {
                return (util.bytearray_to_string(dati._ean2));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._ean2);
            }
        }

        public string atc
        {
            get
            {
                return (util.bytearray_to_string(dati._atc));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._atc);
            }
        }

        /// <summary>
        /// Seven bytes at offset 118. IntegratoreAlimentare tests the converted string with
        /// StartsWith("4AA2F"), a five-character prefix that fits inside this width.
        /// </summary>
        public string gm
        {
            get
            {
                return (util.bytearray_to_string(dati._gm));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._gm);
            }
        }

        /// <summary>
        /// Six bytes at offset 126, right after the one-byte _avviso that the avviso property
        /// exposes.
        /// </summary>
        public string d_avviso
        {
            get
            {
                return (util.bytearray_to_string(dati._d_avviso));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._d_avviso);
            }
        }

        public string d_ultvend
        {
            get
            {
                return (util.bytearray_to_string(dati._d_ultvend));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._d_ultvend);
            }
        }

        /// <summary>
        /// Sixteen bytes at offset 138.
        /// </summary>
        public string fonte
        {
            get
            {
                return (util.bytearray_to_string(dati._fonte));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._fonte);
            }
        }

        public string ditta
        {
            get
            {
                return (util.bytearray_to_string(dati._ditta));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._ditta);
            }
        }

        /// <summary>
        /// Four bytes at offset 158. The next four bytes belong to _distr, which no property
        /// exposes, so concess starts at offset 166.
        /// </summary>
        public string dd
        {
            get
            {
                return (util.bytearray_to_string(dati._dd));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._dd);
            }
        }

        public string concess
        {
            get
            {
                return (util.bytearray_to_string(dati._concess));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._concess);
            }
        }

        /// <summary>
        /// Thirteen bytes at offset 170.
        /// </summary>
        public string codintdit
        {
            get
            {
                return (util.bytearray_to_string(dati._codintdit));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._codintdit);
            }
        }

        public string um
        {
            get
            {
                return (util.bytearray_to_string(dati._um));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._um);
            }
        }

        /// <summary>
        /// Nine bytes at offset 186, read as an unscaled double in the same way as prezzo.
        /// </summary>
        public double prezzo_un
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_un));
            }
            set
            {
                util.double_to_bytearray(value, ref dati._prezzo_un);
            }
        }

        public string um_quan_conf
        {
            get
            {
                return (util.bytearray_to_string(dati._um_quan_conf));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._um_quan_conf);
            }
        }

        /// <summary>
        /// Single byte at offset 202, just past the four single-byte fields fenilch, celiachia,
        /// diabete and lattosio, which have no property here.
        /// </summary>
        public string tiporeg
        {
            get
            {
                return (util.byte_to_string(dati._tiporeg));
            }
            set
            {
                util.string_to_byte(value, ref dati._tiporeg);
            }

        }

        public string datareg
        {
            get
            {
                return (util.bytearray_to_string(dati._datareg));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._datareg);
            }
        }

        /// <summary>
        /// Nine bytes at offset 209. sostituito follows with the same width at offset 218.
        /// </summary>
        public string sostituisce
        {
            get
            {
                return (util.bytearray_to_string(dati._sostituisce));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._sostituisce);
            }
        }

        public string sostituito
        {
            get
            {
                return (util.bytearray_to_string(dati._sostituito));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._sostituito);
            }
        }

        public string datasost
        {
            get
            {
                return (util.bytearray_to_string(dati._datasost));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._datasost);
            }
        }

        /// <summary>
        /// Single byte at offset 233. ArcCategoria compares the converted value with one-character
        /// strings such as "A" and "C". A comparison matches only when byte_to_string yields
        /// exactly that one character, and the match is case-sensitive.
        /// </summary>
        public string categoria
        {
            get
            {
                return (util.byte_to_string(dati._categoria));
            }
            set
            {
                util.string_to_byte(value, ref dati._categoria);
            }
        }

        public string vig_categoria
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_categoria));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_categoria);
            }
        }

        public string avviso
        {
            get
            {
                return (util.byte_to_string(dati._avviso));
            }
            set
            {
                util.string_to_byte(value, ref dati._avviso);
            }
        }

        /// <summary>
        /// Single byte at offset 240. sigle_ssn and fu follow at 241 and 242.
        /// </summary>
        public string multipr
        {
            get
            {
                return (util.byte_to_string(dati._multipr));
            }
            set
            {
                util.string_to_byte(value, ref dati._multipr);
            }
        }

        /// <summary>
        /// ArcCategoria returns "Veterinaria" when this equals "4", but only for records whose
        /// categoria matched none of the earlier checks.
        /// </summary>
        public string sigle_ssn
        {
            get
            {
                return (util.byte_to_string(dati._sigle_ssn));
            }
            set
            {
                util.string_to_byte(value, ref dati._sigle_ssn);
            }
        }

        public string fu
        {
            get
            {
                return (util.byte_to_string(dati._fu));
            }
            set
            {
                util.string_to_byte(value, ref dati._fu);
            }
        }

        /// <summary>
        /// Three bytes at offset 243. ArcCategoria reads only character 0 of the converted string,
        /// and only when categoria is "C".
        /// </summary>
        public string tiporic
        {
            get
            {
                return (util.bytearray_to_string(dati._tiporic));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._tiporic);
            }
        }

        public string nota_gu
        {
            get
            {
                return (util.bytearray_to_string(dati._nota_gu));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._nota_gu);
            }
        }

        public string iniz_gu
        {
            get
            {
                return (util.bytearray_to_string(dati._iniz_gu));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._iniz_gu);
            }
        }

        public string fine_gu
        {
            get
            {
                return (util.bytearray_to_string(dati._fine_gu));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._fine_gu);
            }
        }

        /// <summary>
        /// Two bytes at offset 263. DispositivoMedico, ProdottoSanitario and IntegratoreAlimentare
        /// each index character 0 of the converted string. An empty result would throw
        /// IndexOutOfRangeException once ArcCategoria reaches those checks.
        /// </summary>
        public string suddiv
        {
            get
            {
                return (util.bytearray_to_string(dati._suddiv));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._suddiv);
            }
        }

        public string ff
        {
            get
            {
                return (util.byte_to_string(dati._ff));
            }
            set
            {
                util.string_to_byte(value, ref dati._ff);
            }
        }

        public string via_somm
        {
            get
            {
                return (util.bytearray_to_string(dati._via_somm));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._via_somm);
            }

        }

        /// <summary>
        /// Three bytes at offset 271. scadenza_um is the single byte right after it, at 274.
        /// </summary>
        public string scadenza_val
        {
            get
            {
                return (util.bytearray_to_string(dati._scadenza_val));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._scadenza_val);
            }
        }

        public string scadenza_um
        {
            get
            {
                return (util.byte_to_string(dati._scadenza_um));
            }
            set
            {
                util.string_to_byte(value, ref dati._scadenza_um);
            }
        }

        public string temperatura
        {
            get
            {
                return (util.bytearray_to_string(dati._temperatura));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._temperatura);
            }
        }

        public string contenitore
        {
            get
            {
                return (util.bytearray_to_string(dati._contenitore));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._contenitore);
            }
        }

        public string regionale
        {
            get
            {
                return (util.byte_to_string(dati._regionale));
            }
            set
            {
                util.string_to_byte(value, ref dati._regionale);
            }
        }

        public string doping
        {
            get
            {
                return (util.byte_to_string(dati._doping));
            }
            set
            {
                util.string_to_byte(value, ref dati._doping);
            }
        }

        public string classe_doping
        {
            get
            {
                return (util.byte_to_string(dati._classe_doping));
            }
            set
            {
                util.string_to_byte(value, ref dati._classe_doping);
            }

        }

        public string tabstu
        {
            get
            {
                return (util.bytearray_to_string(dati._tabstu));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._tabstu);
            }
        }

        public string nomenclat
        {
            get
            {
                return (util.bytearray_to_string(dati._nomenclat));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._nomenclat);
            }
        }

        public string galenici
        {
            get
            {
                return (util.bytearray_to_string(dati._galenici));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._galenici);
            }

        }

        public string scheda
        {
            get
            {
                return (util.bytearray_to_string(dati._scheda));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._scheda);
            }
        }

        public string oemf
        {
            get
            {
                return (util.bytearray_to_string(dati._oemf));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._oemf);
            }
        }

        /// <summary>
        /// Five bytes at offset 324, exposed as text. This is separate from um_quan_conf, the
        /// three-byte field at offset 195.
        /// </summary>
        public string quan_conf
        {
            get
            {
                return (util.bytearray_to_string(dati._quan_conf));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._quan_conf);
            }
        }

        public string assinde
        {
            get
            {
                return (util.byte_to_string(dati._assinde));
            }
            set
            {
                util.string_to_byte(value, ref dati._assinde);
            }

        }

        public string vig_assinde
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_assinde));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_assinde);
            }

        }

        public string degrassi
        {
            get
            {
                return (util.bytearray_to_string(dati._degrassi));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._degrassi);
            }
        }

        /// <summary>
        /// Nine bytes at offset 340, read as an unscaled double like prezzo.
        /// </summary>
        public double prezzo_rimb
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_rimb));
            }
            set
            {
                util.double_to_bytearray(value, ref dati._prezzo_rimb);
            }
        }

        public string vig_prezzo_rimb
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_rimb));
            }

            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_rimb);
            }
        }

        /// <summary>
        /// Two bytes at offset 355. tutti_particolarita is a separate twenty-byte field at offset
        /// 368.
        /// </summary>
        public string particolarita
        {
            get
            {
                return (util.bytearray_to_string(dati._particolarita));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._particolarita);
            }
        }

        public string integrative
        {
            get
            {
                return (util.byte_to_string(dati._integrative));
            }
            set
            {
                util.string_to_byte(value, ref dati._integrative);
            }
        }

        public string nuovo_gm
        {
            get
            {
                return (util.bytearray_to_string(dati._nuovo_gm));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._nuovo_gm);
            }
        }

        public string prescr
        {
            get
            {
                return (util.bytearray_to_string(dati._prescr));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._prescr);
            }
        }

        public string obblig
        {
            get
            {
                return (util.bytearray_to_string(dati._obblig));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._obblig);
            }
        }

        public string tutti_particolarita
        {
            get
            {
                return (util.bytearray_to_string(dati._tutti_particolarita));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._tutti_particolarita);
            }
        }

        /// <summary>
        /// Same nine-byte width as prezzo_rimb, but exposed as a string. Callers get the converted
        /// text and must parse it themselves if they need a number.
        /// </summary>
        public string prezzo_rimb_naz
        {
            get
            {
                return (util.bytearray_to_string(dati._prezzo_rimb_naz));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._prezzo_rimb_naz);
            }
        }

        public string vig_prezzo_rimb_naz
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_rimb_naz));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_rimb_naz);
            }
        }

        /// <summary>
        /// Two bytes at offset 403. The eleven bytes of _riserv1 that follow have no property.
        /// </summary>
        public string ff_ff
        {
            get
            {
                return (util.bytearray_to_string(dati._ff_ff));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._ff_ff);
            }
        }

        /// <summary>
        /// Six bytes at offset 416, followed by d_inser at 422.
        /// </summary>
        public string d_agg
        {
            get
            {
                return (util.bytearray_to_string(dati._d_agg));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._d_agg);

            }
        }

        public string d_inser
        {
            get
            {
                return (util.bytearray_to_string(dati._d_inser));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._d_inser);
            }
        }

        /// <summary>
        /// Single byte at offset 428.
        /// </summary>
        public string movimentato
        {
            get
            {
                return (util.byte_to_string(dati._movimentato));
            }
            set
            {
                util.string_to_byte(value, ref dati._movimentato);
            }
        }

        public string in_ordine
        {
            get
            {
                return (util.bytearray_to_string(dati._in_ordine));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._in_ordine);
            }
        }

        /// <summary>
        /// Six bytes at offset 432, followed by the eight-byte commercio field at 438.
        /// </summary>
        public string aggancio_storia
        {
            get
            {
                return (util.bytearray_to_string(dati._aggancio_storia));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._aggancio_storia);
            }
        }

        public string commercio
        {
            get
            {
                return (util.bytearray_to_string(dati._commercio));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._commercio);
            }
        }

        public string avviso_b
        {
            get
            {
                return (util.bytearray_to_string(dati._avviso_b));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._avviso_b);
            }
        }

        /// <summary>
        /// Scaled by 100 in both directions. If bytearray_to_double yields 1250, the getter returns
        /// 12.5, and setting 12.5 hands 1250 to double_to_bytearray, so a set followed by a get
        /// returns the same value. prezzo_reg, prezzo_forn, prezzo_nomenclat, prezzo_mutua and
        /// netto_prov use the same scaling. prezzo, prezzo_un, prezzo_rimb, prezzo_go,
        /// prezzo_vend_double, sconto_pers_double and sconto_temp do not.
        /// </summary>
        public double prezzo_pers
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_pers) / 100);
            }
            set
            {
                // The multiply must mirror the divide in the getter. If only one of them changes,
                // a stored 12.5 reads back as 0.125 or as 1250.
                util.double_to_bytearray(value * 100, ref dati._prezzo_pers);
            }
        }

        public string vig_prezzo_pers
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_pers));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_pers);
            }
        }

        /// <summary>
        /// The property name and the field name differ: prezzo_reg reads and writes _prezzo_farm,
        /// the nine bytes at offset 463, scaled by 100 like prezzo_pers.
        /// </summary>
        public double prezzo_reg
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_farm) / 100);
            }
            set
            {
                util.double_to_bytearray(value * 100, ref dati._prezzo_farm);
            }
        }

        /// <summary>
        /// Matches prezzo_reg by using _vig_prezzo_farm at offset 472, not a field named after the
        /// property.
        /// </summary>
        public string vig_prezzo_reg
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_farm));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_farm);
            }
        }

        /// <summary>
        /// _prezzo_forn at offset 478, scaled by 100 in both directions.
        /// </summary>
        public double prezzo_forn
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_forn) / 100);
            }
            set
            {
                util.double_to_bytearray(value * 100, ref dati._prezzo_forn);
            }
        }

        public string vig_prezzo_forn
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_forn));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_forn);
            }
        }

        /// <summary>
        /// _prezzo_nomenclat at offset 493, scaled by 100. It is distinct from nomenclat, the
        /// thirteen-byte text field at offset 285.
        /// </summary>
        public double prezzo_nomenclat
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_nomenclat) / 100);
            }
            set
            {
                util.double_to_bytearray(value * 100, ref dati._prezzo_nomenclat);
            }
        }

        public string vig_prezzo_nomenclat
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_nomenclat));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_nomenclat);
            }
        }

        /// <summary>
        /// _prezzo_mutua at offset 508, scaled by 100 in both directions.
        /// </summary>
        public double prezzo_mutua
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_mutua) / 100);
            }
            set
            {
                util.double_to_bytearray(value * 100, ref dati._prezzo_mutua);
            }
        }

        public string vig_prezzo_mutua
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_mutua));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_mutua);
            }
        }

        /// <summary>
        /// sconto_pers and sconto_pers_double are two views of the same five bytes at offset 523,
        /// one as text and one as an unscaled double. Setting either one overwrites what the other
        /// reads.
        /// </summary>
        public string sconto_pers
        {
            get
            {
                return (util.bytearray_to_string(dati._sconto_pers));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._sconto_pers);
            }
        }

        public double sconto_pers_double
        {
            get
            {
                return (util.bytearray_to_double(dati._sconto_pers));
            }
            set
            {
                util.double_to_bytearray(value, ref dati._sconto_pers);
            }
        }

        /// <summary>
        /// Single byte at offset 528. prezzo_indicativo and categoria_naz follow at 529 and 530.
        /// </summary>
        public string protez_descr
        {
            get
            {
                return (util.byte_to_string(dati._protez_descr));
            }
            set
            {
                util.string_to_byte(value, ref dati._protez_descr);
            }
        }

        public string prezzo_indicativo
        {
            get
            {
                return (util.byte_to_string(dati._prezzo_indicativo));
            }
            set
            {
                util.string_to_byte(value, ref dati._prezzo_indicativo);
            }
        }

        public string categoria_naz
        {
            get
            {
                return (util.byte_to_string(dati._categoria_naz));
            }
            set
            {
                util.string_to_byte(value, ref dati._categoria_naz);
            }
        }

        /// <summary>
        /// Eight bytes at offset 531, exposed as text with no numeric conversion.
        /// </summary>
        public string ricarico
        {
            get
            {
                return (util.bytearray_to_string(dati._ricarico));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._ricarico);
            }
        }

        /// <summary>
        /// Nine bytes at offset 539, scaled by 100 like prezzo_pers.
        /// </summary>
        public double netto_prov
        {
            get
            {
                return (util.bytearray_to_double(dati._netto_prov) / 100);
            }
            set
            {
                util.double_to_bytearray(value * 100, ref dati._netto_prov);
            }
        }

        /// <summary>
        /// This property shares its name with the struct field, but dati._prezzo_temp names the
        /// field inside _archivio, so get and set do not call themselves.
        /// </summary>
        public string _prezzo_temp
        {
            get
            {
                return (util.bytearray_to_string(dati._prezzo_temp));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._prezzo_temp);
            }
        }

        /// <summary>
        /// Same pattern as _prezzo_temp: the six bytes at offset 557 are reached through the struct
        /// field of the same name.
        /// </summary>
        public string _iniz_prezzo_temp
        {
            get
            {
                return (util.bytearray_to_string(dati._iniz_prezzo_temp));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._iniz_prezzo_temp);
            }
        }

        /// <summary>
        /// Five bytes at offset 563, returned as text with no numeric conversion.
        /// </summary>
        public string _pezzi_temp
        {
            get
            {
                return (util.bytearray_to_string(dati._pezzi_temp));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._pezzi_temp);
            }
        }

        /// <summary>
        /// prezzo_vend and prezzo_vend_double share the ten bytes at offset 568, one as a string
        /// and one as an unscaled double. A write through either overwrites what the other reads.
        /// </summary>
        public string prezzo_vend
        {
            get
            {
                return (util.bytearray_to_string(dati._prezzo_vend));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._prezzo_vend);
            }
        }

        public double prezzo_vend_double
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_vend));
            }
            set
            {
                util.double_to_bytearray(value, ref dati._prezzo_vend);
            }
        }

        /// <summary>
        /// Five bytes at offset 578, read as an unscaled double. It has the same width as
        /// _sconto_pers.
        /// </summary>
        public double sconto_temp
        {
            get
            {
                return (util.bytearray_to_double(dati._sconto_temp));
            }
            set
            {
                util.double_to_bytearray(value, ref dati._sconto_temp);
            }
        }

        /// <summary>
        /// Six bytes at offset 583.
        /// </summary>
        public string fine_prezzo_temp
        {
            get
            {
                return (util.bytearray_to_string(dati._fine_prezzo_temp));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._fine_prezzo_temp);
            }
        }

        /// <summary>
        /// Single byte at offset 589.
        /// </summary>
        public string jpeg
        {
            get
            {
                return (util.byte_to_string(dati._jpeg));
            }
            set
            {
                util.string_to_byte(value, ref dati._jpeg);
            }
        }

        /// <summary>
        /// Nine bytes at offset 590, read as an unscaled double. iniz_prezzo_go and fine_prezzo_go
        /// follow at 599 and 605.
        /// </summary>
        public double prezzo_go
        {
            get
            {
                return (util.bytearray_to_double(dati._prezzo_go));
            }
            set
            {
                util.double_to_bytearray(value, ref dati._prezzo_go);
            }
        }

        public string iniz_prezzo_go
        {
            get
            {
                return (util.bytearray_to_string(dati._iniz_prezzo_go));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._iniz_prezzo_go);
            }
        }

        public string fine_prezzo_go
        {
            get
            {
                return (util.bytearray_to_string(dati._fine_prezzo_go));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._fine_prezzo_go);
            }

        }

        /// <summary>
        /// Six bytes at offset 611. The prezzo_indicativo property itself is a single byte at 529.
        /// </summary>
        public string vig_prezzo_indicat
        {
            get
            {
                return (util.bytearray_to_string(dati._vig_prezzo_indicat));
            }
            set
            {
                util.string_to_bytearray(value, ref dati._vig_prezzo_indicat);
            }

        }

        /// <summary>
        /// Single byte at offset 617, directly before the twenty bytes of _riserv2.
        /// </summary>
        public string sigla_prezzo
        {
            get
            {
                return (util.byte_to_string(dati._sigla_prezzo));
            }
            set
            {
                util.string_to_byte(value, ref dati._sigla_prezzo);
            }
        }

        /// <summary>
        /// Single byte at offset 638, the last field with a property. The _riserv2 bytes before it
        /// and the _lf byte after it change only when Carica loads a new record, and Scarica writes
        /// them back out.
        /// </summary>
        public string tipagg
        {
            get
            {
                return (util.byte_to_string(dati._tipagg));
            }
            set
            {
                util.string_to_byte(value, ref dati._tipagg);
            }
        }

        #endregion

        #region Metodi di elaborazione derivata

        /// <summary>
        /// Restituisce la categoria descrittiva di un prodotto del catalogo
        /// </summary>
        public string ArcCategoria()
        {
            // Checks run in a fixed order and the first match wins. A primario starting with 'L'
            // yields "ASL" even when categoria is "A". Moving a check changes the result for any
            // record that satisfies more than one.
            if (ProdottoContoASL(this.primario))
                return "ASL";

            // Each categoria test is an exact, case-sensitive comparison with a one-character
            // string.
            if (categoria == "A")
                return "Classe A";

            if (categoria == "P")
                return "Parafarmaco";

            if (categoria == "M")
                return "Materie prime";

            if (categoria == "$")
                return "Servizi";

            if (categoria == "H")
                return "Ospedaliero";

            // Only categoria "C" is split further, by the first character of tiporic. 'D' or
            // lowercase 'h' give "OTC", 'C' gives "SOP", and anything else gives "Classe C". For
            // example, categoria "C" with tiporic starting 'C' returns "SOP".
            if (categoria == "C")
            {
                // tiporic[0] is read only inside this branch, so an empty tiporic string throws
                // only for records whose categoria is "C".
                if (tiporic[0] == 'D' || tiporic[0] == 'h')
                    return "OTC";

                if (tiporic[0] == 'C')
                    return "SOP";

                return "Classe C";
            }

            // "S" and "U" both map to the same label.
            if (categoria == "S" || categoria == "U")
                return "Omeopatico";

            // Reached only when categoria is none of A, P, M, $, H, C, S or U.
            if (sigle_ssn == "4")
                return "Veterinaria";

            // The suddiv checks come last, in this order. A record whose suddiv starts with 'P' is
            // labelled "Integratori" only if gm also starts with "4AA2F"; otherwise it falls
            // through.
            if (DispositivoMedico())
                return "Disp. Medico";

            if (ProdottoSanitario())
                return "Sanitario deducibile";

            if (IntegratoreAlimentare())
                return "Integratori";

            // No rule matched, so the raw categoria code is returned as is. The result can
            // therefore be a code rather than a descriptive label.
            return categoria;
        }
        /// <summary>
        /// True only when suddiv starts with 'P' and gm starts with "4AA2F". The &amp;&amp; skips
        /// the gm test when suddiv does not match.
        /// </summary>
        private bool IntegratoreAlimentare()
        {
            return ((suddiv[0] == 'P') && gm.StartsWith("4AA2F"));
        }

        /// <summary>
        /// Looks only at the first character of suddiv. The second byte of the two-byte field plays
        /// no part.
        /// </summary>
        private bool ProdottoSanitario()
        {
            return (suddiv[0] == 'S');
        }

        /// <summary>
        /// Same shape as ProdottoSanitario, testing for 'X'.
        /// </summary>
        private bool DispositivoMedico()
        {
            return (suddiv[0] == 'X');
        }

        /// <summary>
        /// Takes the string as a parameter instead of reading primario itself; ArcCategoria passes
        /// primario. An empty p throws IndexOutOfRangeException on p[0].
        /// </summary>
        private bool ProdottoContoASL(string p)
        {
            return p[0] == 'L';
        }

        #endregion

        #region Variabili private e struttura del record

        /// <summary>
        /// The single record this instance wraps. As a struct field, it is changed in place by the
        /// ref arguments in every setter; copying it into a local before such a call would lose
        /// those writes.
        /// </summary>
        private _archivio dati;

        /// <summary>
        /// These three public fields sit outside dati, so Carica leaves them untouched and Scarica
        /// does not write them.
        /// </summary>
        public bool aperto;
        public int totale_record;
        public int numero_record;

        /// <summary>
        /// Struttura di un record di catalogo farmaci
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 64 * 10, CharSet = CharSet.Auto)]
        struct _archivio
        {
            /// <summary>
            /// Pack = 1 with LayoutKind.Sequential places every field directly after the previous
            /// one with no padding. The SizeConst values and single bytes add up to exactly 640,
            /// matching Size = 64 * 10. Changing any width shifts every later offset and the total.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _primario;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _minsan;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            internal byte[] _descr;

            /// <summary>
            /// First nine-byte price field, at offset 45. Every other price field except
            /// _prezzo_vend has this width.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo;
            internal byte _tipo_prezzo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] _iva;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _sost;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            internal byte[] _ean;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            internal byte[] _ean1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            internal byte[] _ean2;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            internal byte[] _atc;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            internal byte[] _gm;
            internal byte _avviso;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _d_avviso;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _d_ultvend;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            internal byte[] _fonte;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            internal byte[] _ditta;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            internal byte[] _dd;
            /// <summary>
            /// No property exposes these four bytes at offset 162, yet they must stay so that
            /// _concess remains at offset 166.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            internal byte[] _distr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            internal byte[] _concess;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            internal byte[] _codintdit;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            internal byte[] _um;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_un;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            internal byte[] _um_quan_conf;


            /// <summary>
            /// Four single bytes at offsets 198 to 201 with no property wrappers. Their values pass
            /// from Carica to Scarica unchanged.
            /// </summary>
            internal byte fenilch;
            internal byte celiachia;
            internal byte diabete;
            internal byte lattosio;

            internal byte _tiporeg;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _datareg;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _sostituisce;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _sostituito;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _datasost;
            /// <summary>
            /// Offset 233, the byte behind most branches of ArcCategoria.
            /// </summary>
            internal byte _categoria;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_categoria;
            internal byte _multipr;
            internal byte _sigle_ssn;
            internal byte _fu;
            /// <summary>
            /// Offset 243. Only its first character matters to ArcCategoria.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            internal byte[] _tiporic;


            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] _nota_gu;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _iniz_gu;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _fine_gu;
            /// <summary>
            /// Offset 263. Only its first character is consulted by the three suddiv predicates.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _suddiv;
            internal byte _ff;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] _via_somm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            internal byte[] _scadenza_val;
            internal byte _scadenza_um;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _temperatura;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _contenitore;
            internal byte _regionale;
            internal byte _doping;
            internal byte _classe_doping;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            internal byte[] _tabstu;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            internal byte[] _nomenclat;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _galenici;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            internal byte[] _scheda;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            internal byte[] _oemf;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] _quan_conf;

            internal byte _assinde;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_assinde;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            internal byte[] _degrassi;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_rimb;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_rimb;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _particolarita;
            internal byte _integrative;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _nuovo_gm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _prescr;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _obblig;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            internal byte[] _tutti_particolarita;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_rimb_naz;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_rimb_naz;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _ff_ff;
            /// <summary>
            /// Eleven bytes at offset 405 with no property, kept so that _d_agg starts at 416.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            internal byte[] _riserv1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _d_agg;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _d_inser;
            internal byte _movimentato;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            internal byte[] _in_ordine;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _aggancio_storia;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            internal byte[] _commercio;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            internal byte[] _avviso_b;
            /// <summary>
            /// From here, nine-byte price fields alternate with six-byte vig_ fields: _prezzo_pers
            /// at 448, _prezzo_farm at 463, _prezzo_forn at 478, _prezzo_nomenclat at 493 and
            /// _prezzo_mutua at 508.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_pers;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_pers;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_farm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_farm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_forn;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_forn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_nomenclat;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_nomenclat;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_mutua;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_mutua;
            /// <summary>
            /// Five bytes at offset 523, read both as text and as a double by two properties.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] _sconto_pers;
            internal byte _protez_descr;
            internal byte _prezzo_indicativo;
            internal byte _categoria_naz;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            internal byte[] _ricarico;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _netto_prov;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_temp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _iniz_prezzo_temp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] _pezzi_temp;
            /// <summary>
            /// Ten bytes at offset 568, one more than the other price fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            internal byte[] _prezzo_vend;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            internal byte[] _sconto_temp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _fine_prezzo_temp;
            internal byte _jpeg;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            internal byte[] _prezzo_go;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _iniz_prezzo_go;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _fine_prezzo_go;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            internal byte[] _vig_prezzo_indicat;
            internal byte _sigla_prezzo;
            /// <summary>
            /// Twenty bytes at offset 618 with no property.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            internal byte[] _riserv2;
            internal byte _tipagg;
            /// <summary>
            /// Final byte at offset 639. With it the fields reach exactly 640 bytes, and no
            /// property reads or writes it.
            /// </summary>
            internal byte _lf;
        }
        #endregion
    }
}

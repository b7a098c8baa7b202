/*
 * Defines integer error codes, each set explicitly rather than sequentially; codes sharing a name
 * prefix sit in the same numeric band, such as 90 to 92 or 110 to 112.
 */
namespace ZENTEFEN
{
    #region ENUM

    public enum errori:int {
        form_header_tipologia_form_non_valida=90,
        form_header_tipo_progressione_non_valida=91,
        form_header_periodo_non_valido=92,
        tabs_header_numero_parametri_errato=104,
        tabs_header_numero_tabs_non_valido=105,
        tab_header_numero_parametri_errato=110,
        tab_header_parametro_confronto_non_valido=111,
        tab_header_numero_righe_non_valido=112,
        trasmissione_righe_livello_non_valido=120,
        numero_di_tabelle_non_valido=200}
    
    #endregion ENUM

}

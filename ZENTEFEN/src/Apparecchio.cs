/*
 * Defines int-backed enums for form kinds, valued 1 to 5 plus 110, and platform.
 */
namespace ZENTEFEN
{
    #region ENUM

    public enum TipologiaForm:int 
    {
        Tabellare =1,
        MagazzinoReglette,
        GraficoMercato,
        Condizioni,
        Tabellare_Starch,
        Grafico=110
    }

    public enum platform:int {x32=0,x64=1}

    #endregion ENUM

}

/*
 * Holds integer identifiers as compile-time constants in one static class: a block of achievement
 * indices and a block of collection object ids. Because they are const, they can serve as switch
 * cases and array indexes.
 */
using UnityEngine;

public static class C {
    // achievements
    public const int ACH_PLAY_LUTH = 0;
    public const int ACH_CAT_CHILL = 1;
    public const int ACH_CHEVAL_KALEIDOSCOPE = 2;
    public const int ACH_BASKET_PAPER = 3;
    public const int ACH_PILLS = 4;

    /// <summary>
    /// Equals the number of achievement constants above (0 through 4), so an array sized with it
    /// fits every achievement index. A new achievement needs this raised too.
    /// </summary>
    public const int ACH_TOTAL = 5;

    // collections
    public const int OBJ_TV_MATIN = 0;
    public const int OBJ_TELEPHONE = 1;
    public const int OBJ_LIVRE = 2;
    public const int OBJ_BOL = 3;
    public const int OBJ_PLANTE = 4;
    public const int OBJ_REVEIL = 5;
    public const int OBJ_CADRE = 6;
    public const int OBJ_CASSEROLEN = 7;
    public const int OBJ_LAMPE = 8;
    public const int OBJ_AMPOULE = 9;
    public const int OBJ_LUTH = 10;
    public const int OBJ_CHAT = 11;
    public const int OBJ_CLE = 12;
    public const int OBJ_CLAVIER = 13;
    public const int OBJ_REPAS = 14;
    public const int OBJ_HORLOGE = 15;
    public const int OBJ_CORBEILLE = 16;
    public const int OBJ_ECRAN = 17;
    public const int OBJ_PORTE = 18;
    public const int OBJ_SABLIER = 19;
    public const int OBJ_PILLS = 20;
    public const int OBJ_TV_SOIR = 21;
    public const int OBJ_LUCIOLES = 22;
    public const int OBJ_CHAPEAU = 23;
    public const int OBJ_CLE_SOIR = 24;
    public const int OBJ_BAGUE = 25;
    public const int OBJ_POUBELLE_RUE = 26;
    public const int OBJ_MUG = 27;
    public const int OBJ_CALICE = 28;
    public const int OBJ_EXHAUST = 29;
    public const int OBJ_TRUMPET = 30;
    public const int OBJ_CANDLE = 31;
    public const int OBJ_ENGRENAGE = 32;
    public const int OBJ_POUPEE = 33;
    public const int OBJ_CROWN = 34;
    public const int OBJ_CHEVAL = 35;
    public const int OBJ_GRILLE_PAIN = 36;
    public const int OBJ_MOON = 37;
    public const int OBJ_STREETLIGHT = 38;
    public const int OBJ_SIGNALLIGHT = 39;
    public const int OBJ_MIROIR = 40;
    /// <summary>
    /// Sits far outside the 0 to 40 run, so an array sized for the contiguous ids cannot be indexed
    /// with it.
    /// </summary>
    public const int OBJ_TITLE = 999;
}

namespace MitaRex
{
  public partial class SudokuBoard
  {
    /// <summary>
    /// Franken-/Mutant-Swordfish zum Kandidaten: Basis-Häuser der Typen b1..b3, Deck-Häuser der
    /// Typen c1..c3 (1 Zeile, 2 Spalte, 3 Block). iKandiIndex: alle Zellen mit dem Kandidaten.
    /// </summary>
    private int fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(int iKandidat, int[] iKandiIndex, byte b1, byte b2, byte b3,
      byte c1, byte c2, byte c3, int iTechnik, int iMaxSchritt)
    {
      return fFRANKEN_MUTANT_FISCH(iKandidat, iKandiIndex, new byte[] { b1, b2, b3, c1, c2, c3 }, iTechnik, iMaxSchritt);
    }
    private int fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(int iKandidat, int[] iKandiIndex, byte b1, byte b2, byte b3, byte b4,
      byte c1, byte c2, byte c3, byte c4, int iTechnik, int iMaxSchritt)
    {
      return fFRANKEN_MUTANT_FISCH(iKandidat, iKandiIndex, new byte[] { b1, b2, b3, b4, c1, c2, c3, c4 }, iTechnik, iMaxSchritt);
    }
    /// <summary>
    /// bTyp: erst die Basis-, dann die Deck-Typen, gleich viele.
    /// </summary>
    private int fFRANKEN_MUTANT_FISCH(int iKandidat, int[] iKandiIndex, byte[] bTyp, int iTechnik, int iMaxSchritt)
    {
      int[] iNr = new int[bTyp.Length];
      for (int i = 0; i < iNr.Length; i++) iNr[i] = -1;
      return fFRANKEN_MUTANT_SUCHEN(iKandidat, iKandiIndex, bTyp, iNr, new int[cellCount], new int[cellCount], 0, iTechnik, iMaxSchritt);
    }
    /// <summary>
    /// Stufe s unter n wählt das Basis-Haus s: es muss den Kandidaten haben und darf keine
    /// Kandidatenzelle mit früheren Basis-Häusern teilen. Ab n wird je ein Deck-Haus durch die
    /// erste noch ungedeckte Basiszelle gelegt; nur genau n Deck-Häuser zählen. Gelöscht wird der
    /// Kandidat in den Deck-Häusern außerhalb der Basis (Basiszellen FCfarbe 5).
    /// </summary>
    private int fFRANKEN_MUTANT_SUCHEN(int iKandidat, int[] iKandiIndex, byte[] bTyp, int[] iNr, int[] iInBasis,
      int[] iGedeckt, int s, int iTechnik, int iMaxSchritt)
    {
      int iRemove = 0;
      int n = bTyp.Length / 2;
      int[][][] iRegion = { mZeilenIndex, mSpaltenIndex, mBlockIndex };
      if (s < n)
      {
        for (int nr = 0; nr < gridSize; nr++)
        {
          // gleiche Typen nur aufsteigend, sonst jede Reihenfolge nochmals
          if (s > 0 && bTyp[s] == bTyp[s - 1] && nr <= iNr[s - 1]) continue;
          int k = 0;
          foreach (int i in iRegion[bTyp[s] - 1][nr])
            if (Zelle[i].fIstKandidatInZelle(iKandidat))
            {
              if (iInBasis[i] != 0) { k = -1; break; }
              k++;
            }
          if (k <= 0) continue;
          iNr[s] = nr;
          foreach (int i in iRegion[bTyp[s] - 1][nr]) if (Zelle[i].fIstKandidatInZelle(iKandidat)) iInBasis[i] = 1;
          iRemove += fFRANKEN_MUTANT_SUCHEN(iKandidat, iKandiIndex, bTyp, iNr, iInBasis, iGedeckt, s + 1, iTechnik, iMaxSchritt);
          foreach (int i in iRegion[bTyp[s] - 1][nr]) iInBasis[i] = 0;
          iNr[s] = -1;
          if (iRemove > 0 && iMaxSchritt == 0) return iRemove;
        }
        return iRemove;
      }
      int x = -1;
      foreach (int i in iKandiIndex)
        if (iInBasis[i] != 0 && iGedeckt[i] == 0) { x = i; break; }
      if (x == -1)
      {
        if (s < bTyp.Length) return 0;
        bool b = false;
        foreach (int i in iKandiIndex)
          if (iGedeckt[i] > 0 && iInBasis[i] == 0 && Zelle[i].FCfarbe == 0 && Zelle[i].fIstKandidatLoeschbar(iKandidat)) b = true;
        if (!b) return 0;
        mTechnik = (byte)iTechnik;
        ZM_INDEX = new int[0];
        foreach (int i in iKandiIndex)
          if (iInBasis[i] != 0)
          {
            ZM_ERGAENZEN(-1, -1, i);
            Zelle[i].FCfarbe = 5;
          }
        string sHaeuser = string.Empty;
        for (int j = 0; j < bTyp.Length; j++) sHaeuser += (j == n ? "/" : "") + "ZSB"[bTyp[j] - 1] + iNr[j].ToString("0#");
        ZM_INFO = sHaeuser;
        for (int j = n; j < bTyp.Length; j++) iRemove += fLOESCHE_KANDIDAT_IN_REGION(iKandidat, iRegion[bTyp[j] - 1][iNr[j]]);
        if (iMaxSchritt > 0) CCCs_SCHRITT_SPEICHERN(iMaxSchritt);
        return iRemove;
      }
      if (s == bTyp.Length) return 0;
      for (int j = n; j < bTyp.Length; j++)
      {
        if (iNr[j] != -1) continue;
        bool b = false;
        for (int k = n; k < j; k++) if (iNr[k] == -1 && bTyp[k] == bTyp[j]) b = true;
        if (b) continue;
        iNr[j] = fGRID_REGION(bTyp[j], x);
        foreach (int i in iRegion[bTyp[j] - 1][iNr[j]]) iGedeckt[i]++;
        iRemove += fFRANKEN_MUTANT_SUCHEN(iKandidat, iKandiIndex, bTyp, iNr, iInBasis, iGedeckt, s + 1, iTechnik, iMaxSchritt);
        foreach (int i in iRegion[bTyp[j] - 1][iNr[j]]) iGedeckt[i]--;
        iNr[j] = -1;
        if (iRemove > 0 && iMaxSchritt == 0) return iRemove;
      }
      return iRemove;
    }
  }
}

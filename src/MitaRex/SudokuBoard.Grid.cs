namespace MitaRex
{
  public partial class SudokuBoard
  {
    /// <summary>
    /// Fish search for one digit. House types: 1 row, 2 column, 3 block, 4 colour group. iPuffer
    /// collects the base houses; iStart is its last filled slot (-1 for none). iErsteBasis is added
    /// next, further bases follow in ascending order. Fish sizes by iTechnik: 1 for locked
    /// candidates, 4 from a block or colour group onto a line, 6 from a line onto a block or colour
    /// group; 24 2, 32 3, 56 4, 63 5; 90 finned and 108 sashimi 2 to 4.
    /// Returns the removed count once the search is to stop, otherwise 0.
    /// </summary>
    private int fGRID_SUCHEN(int iKandidat, int iErsteBasis, int[] iKandiIndex, int iStart, int[] iPuffer,
      byte bBasisTyp, byte bDeckTyp, byte bFinTyp, int iTechnik, int iMaxSchritt)
    {
      int iMin, iMax, iAnz = 0;
      switch (iTechnik)
      {
        case 4:
          if (bBasisTyp < 3 || bDeckTyp > 2) return 0;
          iMin = iMax = 1;
          break;
        case 6:
          if (bBasisTyp > 2 || bDeckTyp < 3) return 0;
          iMin = iMax = 1;
          break;
        case 24: iMin = iMax = 2; break;
        case 32: iMin = iMax = 3; break;
        case 56: iMin = iMax = 4; break;
        case 63: iMin = iMax = 5; break;
        case 90:
        case 108: iMin = 2; iMax = 4; break;
        default: return 0;
      }
      foreach (int i in iKandiIndex)
        if (fGRID_HAUS(bBasisTyp, i) == iErsteBasis) iAnz++;
      // Eine Basis mit einem Kandidaten ist ein versteckter Einer, ohne Kandidat ist die Ziffer gesetzt.
      if (iAnz < 2) return 0;
      iPuffer[++iStart] = iErsteBasis;
      if (iStart + 1 >= iMin)
      {
        iAnz = fGRID_FISCH(iKandidat, iKandiIndex, iStart + 1, iPuffer, bBasisTyp, bDeckTyp, bFinTyp, iTechnik, iMaxSchritt);
        if (iAnz > 0) return iAnz;
      }
      if (iStart + 1 < iMax)
        for (int iBasis = iErsteBasis + 1; iBasis < gridSize; iBasis++)
        {
          iAnz = fGRID_SUCHEN(iKandidat, iBasis, iKandiIndex, iStart, iPuffer, bBasisTyp, bDeckTyp, bFinTyp, iTechnik, iMaxSchritt);
          if (iAnz > 0) return iAnz;
        }
      return 0;
    }
    /// <summary>
    /// Takes the first iAnzBasis houses of iPuffer as bases. A basic fish needs exactly iAnzBasis
    /// cover houses. With fins (90, 108) each house f of bFinTyp is tried: covers of the base
    /// candidates outside f must be chosen, the rest of the covers comes from those inside f.
    /// </summary>
    private int fGRID_FISCH(int iKandidat, int[] iKandiIndex, int iAnzBasis, int[] iPuffer,
      byte bBasisTyp, byte bDeckTyp, byte bFinTyp, int iTechnik, int iMaxSchritt)
    {
      int iBasisMaske = 0, iDeckMaske = 0, iAnz;
      for (int j = 0; j < iAnzBasis; j++)
        iBasisMaske |= 1 << iPuffer[j];
      foreach (int i in iKandiIndex)
        if ((iBasisMaske & (1 << fGRID_HAUS(bBasisTyp, i))) != 0)
          iDeckMaske |= 1 << fGRID_HAUS(bDeckTyp, i);
      if (iTechnik != 90 && iTechnik != 108)
      {
        if (NumDigits[iDeckMaske] != iAnzBasis) return 0;
        return fGRID_LOESCHEN(iKandidat, iKandiIndex, iAnzBasis, iPuffer, iBasisMaske, iDeckMaske, -1,
          bBasisTyp, bDeckTyp, bFinTyp, iTechnik, iMaxSchritt);
      }
      if (NumDigits[iDeckMaske] <= iAnzBasis) return 0;
      for (int iFinHaus = 0; iFinHaus < gridSize; iFinHaus++)
      {
        int iMuss = 0;
        bool bFin = false;
        foreach (int i in iKandiIndex)
          if ((iBasisMaske & (1 << fGRID_HAUS(bBasisTyp, i))) != 0)
          {
            if (fGRID_HAUS(bFinTyp, i) == iFinHaus) bFin = true;
            else iMuss |= 1 << fGRID_HAUS(bDeckTyp, i);
          }
        if (!bFin || NumDigits[iMuss] > iAnzBasis) continue;
        int iFrei = iDeckMaske & ~iMuss;
        for (int iDazu = iFrei; ; iDazu = (iDazu - 1) & iFrei)
        {
          if (NumDigits[iMuss] + NumDigits[iDazu] == iAnzBasis)
          {
            iAnz = fGRID_LOESCHEN(iKandidat, iKandiIndex, iAnzBasis, iPuffer, iBasisMaske, iMuss | iDazu, iFinHaus,
              bBasisTyp, bDeckTyp, bFinTyp, iTechnik, iMaxSchritt);
            if (iAnz > 0) return iAnz;
          }
          if (iDazu == 0) break;
        }
      }
      return 0;
    }
    /// <summary>
    /// Removes the digit from cells in the covers iDeck outside the bases; with a fin house
    /// (iFinHaus > -1) only from cells inside it, as only those see every fin. 90 wants at least two
    /// candidates in the covers per base, 108 (sashimi) a base with at most one. Returns the count
    /// once the search is to stop, otherwise 0.
    /// </summary>
    private int fGRID_LOESCHEN(int iKandidat, int[] iKandiIndex, int iAnzBasis, int[] iPuffer, int iBasisMaske,
      int iDeck, int iFinHaus, byte bBasisTyp, byte bDeckTyp, byte bFinTyp, int iTechnik, int iMaxSchritt)
    {
      int iAnz = 0, iMusterAnz = 0, iZielAnz = 0, iRestMin = gridSize, j;
      int[] iRest = new int[gridSize];
      int[] iMuster = new int[iKandiIndex.Length];
      int[] iZiel = new int[iKandiIndex.Length];
      foreach (int i in iKandiIndex)
      {
        bool bImDeck = (iDeck & (1 << fGRID_HAUS(bDeckTyp, i))) != 0;
        if ((iBasisMaske & (1 << fGRID_HAUS(bBasisTyp, i))) != 0)
        {
          iMuster[iMusterAnz++] = i;
          if (bImDeck) iRest[fGRID_HAUS(bBasisTyp, i)]++;
        }
        else if (bImDeck && (iFinHaus == -1 || fGRID_HAUS(bFinTyp, i) == iFinHaus)
          && Zelle[i].fIstKandidatLoeschbar(iKandidat))
          iZiel[iZielAnz++] = i;
      }
      for (j = 0; j < iAnzBasis; j++)
        if (iRest[iPuffer[j]] < iRestMin) iRestMin = iRest[iPuffer[j]];
      if (iZielAnz == 0 || iTechnik == 90 && iRestMin < 2 || iTechnik == 108 && iRestMin > 1) return 0;
      mTechnik = (byte)iTechnik;
      int[] iIndex = new int[iMusterAnz];
      System.Array.Copy(iMuster, iIndex, iMusterAnz);
      ZM_INDEX = iIndex;
      // Basis-Kandidaten in den Deck-Häusern 3, Finnen 4
      foreach (int i in iIndex)
        Zelle[i].FCfarbe = (byte)((iDeck & (1 << fGRID_HAUS(bDeckTyp, i))) != 0 ? 3 : 4);
      for (j = 0; j < iZielAnz; j++)
        iAnz += fLOESCHE_KANDIDAT(iZiel[j], iKandidat);
      if (iMaxSchritt > 0)
      {
        if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
          return iAnz;
      }
      else
      {
        return iAnz;
      }
      return 0;
    }
    private int fGRID_HAUS(byte bTyp, int iIndex)
    {
      return bTyp == 4 ? mTabsFarbB[iIndex] : fGRID_REGION(bTyp, iIndex);
    }
  }
}

using System;
using System.Collections;

namespace MitaRex
{
  public partial class SudokuBoard
  {
    /// <summary>
    /// Turbot Fish, 2-String Kite, Sky Scraper und Empty Rectangle: zwei Strong Links auf einer
    /// Zahl, deren innere Enden sich sehen (Weak Link). Dann steht die Zahl an einem der beiden
    /// äußeren Enden, und jede Zelle, die beide äußeren Enden ganz sieht, verliert sie. Ein Ende
    /// ist eine Zelle oder, beim Empty Rectangle, eine Gruppe in einem Block. Technik 35, wenn die
    /// erste Linie des Musters eine Zeile ist, sonst 34.
    /// </summary>
    public int FindStrongLinkPatterns(int iMaxSchritt)
    {
      int iAnz;
      CCCs_SCHRITT_SPEICHERN(0);
      for (int iNr = 1; iNr <= gridSize; iNr++)
      {
        ArrayList alLinks = fSTRONG_LINKS_SAMMELN(iNr);
        foreach (int[][] L1 in alLinks)
          foreach (int[][] L2 in alLinks)
            for (int iRa = 0; iRa < 2; iRa++)
              for (int iRb = 0; iRb < 2; iRb++)
              {
                int[] S1 = L1[iRa], T1 = L1[1 - iRa], S2 = L2[iRb], T2 = L2[1 - iRb];
                if (!fSIEHT_ALLE(T1, S2) || fGEMEINSAME_ZELLE(L1[0], L1[1], L2[0], L2[1])) continue;
                fALL_IX_WEISS();
                foreach (int i in S1) Zelle[i].FCfarbe = 3;
                foreach (int i in T1) Zelle[i].FCfarbe = 5;
                foreach (int i in S2) Zelle[i].FCfarbe = 5;
                foreach (int i in T2) Zelle[i].FCfarbe = 3;
                ZM_INDEX = fVEREINT(S1, T1, S2, T2);
                mTechnik = (byte)((L1[2][0] == 1 || (L1[2][0] != 2 && L2[2][0] == 1)) ? 35 : 34);
                iAnz = fLOESCHE_KANDIDAT_IN_REGION(iNr, fINTERSECTION_ZELLEN_VON(fVEREINT(S1, T2)));
                if (iAnz > 0)
                {
                  if (iMaxSchritt <= 0) return iAnz;
                  if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iAnz;
                }
              }
      }
      return 0;
    }

    /// <summary>
    /// Finned X-Wing: eine Basislinie hat die Zahl genau in zwei Zellen, eine zweite Basislinie
    /// in denselben beiden Decklinien und zusätzlich in Flossen. Aus den Decklinien verliert sie
    /// jede Zelle außerhalb der Basislinien, die alle Flossen sieht.
    /// </summary>
    public int FINNED_X_WING(int iMaxSchritt)
    {
      int iAnz;
      CCCs_SCHRITT_SPEICHERN(0);
      for (int iNr = 1; iNr <= gridSize; iNr++)
        for (int iArt = 0; iArt < 2; iArt++)
        {
          //iArt 0: Basis Zeilen, Deckung Spalten; 1: umgekehrt
          int[][] iBasis = (iArt == 0) ? mZeilenIndex : mSpaltenIndex;
          int[][] iDeck = (iArt == 0) ? mSpaltenIndex : mZeilenIndex;
          int[] iDeckNr = (iArt == 0) ? mTabsSpalt : mTabsZeile;
          for (int b1 = 0; b1 < gridSize; b1++)
          {
            int[] iEcken1 = fKANDI_ZELLEN(iBasis[b1], iNr);
            if (iEcken1.Length != 2) continue;
            int d1 = iDeckNr[iEcken1[0]], d2 = iDeckNr[iEcken1[1]];
            for (int b2 = 0; b2 < gridSize; b2++)
            {
              int[] iZellen2 = fKANDI_ZELLEN(iBasis[b2], iNr);
              int[] iEcken2 = { iBasis[b2][d1], iBasis[b2][d2] };
              if (b2 == b1 || iZellen2.Length < 3 || Array.IndexOf(iZellen2, iEcken2[0]) < 0 || Array.IndexOf(iZellen2, iEcken2[1]) < 0) continue;
              ArrayList alFlossen = new ArrayList(iZellen2);
              alFlossen.Remove(iEcken2[0]);
              alFlossen.Remove(iEcken2[1]);
              int[] iFlossen = fArrayList_ZU_int(alFlossen);
              ArrayList alZiel = new ArrayList();
              for (int k = 0; k < gridSize; k++)
                if (k != b1 && k != b2)
                {
                  if (fSIEHT_ALLE(new[] { iDeck[d1][k] }, iFlossen)) alZiel.Add(iDeck[d1][k]);
                  if (fSIEHT_ALLE(new[] { iDeck[d2][k] }, iFlossen)) alZiel.Add(iDeck[d2][k]);
                }
              fALL_IX_WEISS();
              foreach (int i in fVEREINT(iEcken1, iEcken2)) Zelle[i].FCfarbe = 3;
              foreach (int i in iFlossen) Zelle[i].FCfarbe = 4;
              ZM_INDEX = fVEREINT(iEcken1, iEcken2, iFlossen);
              mTechnik = 57;
              iAnz = fLOESCHE_KANDIDAT_IN_REGION(iNr, fArrayList_ZU_int(alZiel));
              if (iAnz > 0)
              {
                if (iMaxSchritt <= 0) return iAnz;
                if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iAnz;
              }
            }
          }
        }
      return 0;
    }

    /// <summary>
    /// Strong Links der Zahl als {Ende, Ende, {Art}}; Art 1 Zeile, 2 Spalte, 3 Block, 4 Farbblock
    /// mit je genau zwei Kandidaten, 5 Empty Rectangle: liegen die Kandidaten eines Blocks (mehr
    /// als zwei) nur in einer Zeile und einer Spalte, so sind Zeilenarm und Spaltenarm die Enden;
    /// die Kreuzzelle zählt einmal zum einen, einmal zum anderen Arm.
    /// </summary>
    private ArrayList fSTRONG_LINKS_SAMMELN(int iNr)
    {
      ArrayList alLinks = new ArrayList();
      int[][][] iRegionen = { mZeilenIndex, mSpaltenIndex, mBlockIndex, mFarbBlIndex };
      for (int iArt = 0; iArt < iRegionen.Length; iArt++)
        foreach (int[] iRegion in iRegionen[iArt])
        {
          int[] iK = fKANDI_ZELLEN(iRegion, iNr);
          if (iK.Length == 2) alLinks.Add(new int[][] { new[] { iK[0] }, new[] { iK[1] }, new[] { iArt + 1 } });
        }
      foreach (int[] iBlock in mBlockIndex)
      {
        int[] iK = fKANDI_ZELLEN(iBlock, iNr);
        if (iK.Length < 3) continue;
        foreach (int iKreuz in iBlock)
        {
          ArrayList alZ = new ArrayList(), alS = new ArrayList();
          bool bKreuz = false, bRechteck = true;
          foreach (int i in iK)
          {
            if (i == iKreuz) bKreuz = true;
            else if (mTabsZeile[i] == mTabsZeile[iKreuz]) alZ.Add(i);
            else if (mTabsSpalt[i] == mTabsSpalt[iKreuz]) alS.Add(i);
            else bRechteck = false;
          }
          if (!bRechteck || alZ.Count == 0 || alS.Count == 0) continue;
          int[] iZ = fArrayList_ZU_int(alZ), iS = fArrayList_ZU_int(alS);
          int[] iMitKreuz = bKreuz ? new[] { iKreuz } : new int[0];
          alLinks.Add(new int[][] { fVEREINT(iZ, iMitKreuz), iS, new[] { 5 } });
          if (bKreuz) alLinks.Add(new int[][] { iZ, fVEREINT(iS, iMitKreuz), new[] { 5 } });
        }
      }
      return alLinks;
    }

    /// <summary>
    /// Zellen der Region mit Kandidat iNr; leer, wenn iNr dort schon gesetzt ist.
    /// </summary>
    private int[] fKANDI_ZELLEN(int[] iRegion, int iNr)
    {
      ArrayList alK = new ArrayList();
      if (fKANDI_ANZ_AUS_ZSBD(iRegion, iNr) > 0)
        foreach (int i in iRegion)
          if (Zelle[i].fIstKandidatInZelle(iNr)) alK.Add(i);
      return fArrayList_ZU_int(alK);
    }

    /// <summary>
    /// Jede Zelle aus iVon ist eine andere als jede aus iZu und sieht sie (Farbblock
    /// eingeschlossen).
    /// </summary>
    private bool fSIEHT_ALLE(int[] iVon, int[] iZu)
    {
      foreach (int i in iVon)
        foreach (int j in iZu)
          if (i == j || Array.BinarySearch(mGZellenIndex[i], j) < 0) return false;
      return true;
    }

    private bool fGEMEINSAME_ZELLE(int[] iA1, int[] iA2, int[] iB1, int[] iB2)
    {
      foreach (int i in fVEREINT(iA1, iA2))
        if (Array.IndexOf(iB1, i) > -1 || Array.IndexOf(iB2, i) > -1) return true;
      return false;
    }

    private int[] fVEREINT(params int[][] iTeile)
    {
      ArrayList alAlle = new ArrayList();
      foreach (int[] iTeil in iTeile) alAlle.AddRange(iTeil);
      return fArrayList_ZU_int(alAlle);
    }
  }
}

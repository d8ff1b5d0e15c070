/*
 * Searches the candidate grid in Zelle for three elimination patterns: MULTIVALUE_X_WING,
 * AlmostPairElimination and AlmostTripleElimination. fBUG_ZUSATZ_KANDI_DA is a separate test that
 * counts candidate cells in a row, column and block. Each search walks the cells by flat index,
 * using mTabsZeile, mTabsSpalt and mTabsBlock for a cell's row, column and block. When a pattern
 * matches, the search sets mTechnik and passes the pattern to a private helper, which removes
 * candidates through fLOESCHE_KANDIDAT, fills ZM_INDEX for display and sums the removals. All
 * three share one iMaxSchritt rule. At zero or below, the first positive count is returned at
 * once. Above zero, a helper returns its count only if CCCs_SCHRITT_SPEICHERN(iMaxSchritt) returns
 * true, and the callers keep scanning after a positive count.
 */
namespace MitaRex
{
  using System;
  using System.Windows.Forms;

  public partial class SudokuBoard
  {
    /// <summary>
    /// ermittelt schwache Kandidaten, auch mit verschiedenen Optionen.
    /// </summary>
    public int MULTIVALUE_X_WING(int iMaxSchritt)
    {
      try
      {
        // iLoesch holds the result of the latest fMV_X_WING_LOESCHEN call; it is 0 until a full
        // pattern reaches that call and is what the method returns after a complete scan.
        int X, i, j, k, l, iLoesch = 0;


        // Called with 0 before any search; later calls with iMaxSchritt happen inside the deletion
        // helper after candidates were removed.
        CCCs_SCHRITT_SPEICHERN(0);
        for (int indx = 0; indx < cellCount; indx++)
        {
          // Anzahl der Kandidaten = 2  =>  SingleEtage_Muster der Form A.B
          if (Zelle[indx].KandidatAnzahl == 2)
          {
            // Each candidate of the bivalue cell takes a turn as i with the other as j, so cell
            // {3,5} is tried as i=3, j=5 and then as i=5, j=3.
            for (int kandI = 1; kandI <= 2; kandI++)
            {
              fALL_IX_WEISS();
              i = Zelle[indx].KandidatNr(kandI);
              j = (kandI == 1) ? Zelle[indx].KandidatNr(2) : Zelle[indx].KandidatNr(1);
              #region zeilen*_spalten_FALL
              // X is the cell STRONG_LINK_INDEX_IN_ZSBD gives for candidate i in mode 1, -1 for
              // none. It must be bivalue with a different pair, so its other candidate k always
              // differs from j; X < indx here and index1 > indx below restrict which pattern cell
              // plays indx.
              X = STRONG_LINK_INDEX_IN_ZSBD(i, indx, 1);
              if ((X > -1) && (X < indx) && (Zelle[X].KandidatAnzahl == 2) && (Zelle[X].Kandidaten != Zelle[indx].Kandidaten))
              {
                // k is X's candidate other than i; X {3,8} with i=3 gives k=8.
                if (i == Zelle[X].KandidatNr(1)) k = Zelle[X].KandidatNr(2); else k = Zelle[X].KandidatNr(1);
                // index1 is a later bivalue cell in indx's column holding j but neither i nor k; l
                // is its other candidate.
                foreach (int index1 in ALL_IX_AUS_SPALTE(indx, false))
                {
                  if ((index1 > indx) && (Zelle[index1].KandidatAnzahl == 2) && Zelle[index1].fIstKandidatInZelle(j) && (Zelle[index1].fIstKandidatInZelle(i) == false) && (Zelle[index1].fIstKandidatInZelle(k) == false))
                  {
                    if (j == Zelle[index1].KandidatNr(1)) l = Zelle[index1].KandidatNr(2); else l = Zelle[index1].KandidatNr(1);
                    // index2 is a bivalue cell in X's column whose candidates are exactly k and l,
                    // lying in index1's row, and the row count of l that fKANDI_ANZ_AUS_ZEILE
                    // reports for index1 must be 2.
                    foreach (int index2 in ALL_IX_AUS_SPALTE(X, false))
                    {
                      if ((index2 != X) && (Zelle[index2].KandidatAnzahl == 2) && Zelle[index2].fIstKandidatInZelle(k) && Zelle[index2].fIstKandidatInZelle(l) && (mTabsZeile[index1] == mTabsZeile[index2]) && (fKANDI_ANZ_AUS_ZEILE(index1, l) == 2))
                      {
                        // ZM_INDEX lists the four pattern cells; ZM_INFO is a tag plus i, l, j and
                        // k as two-digit numbers, so i=3, l=7, j=5, k=9 gives ZS03070509.
                        ZM_INDEX = new int[] { indx, X, index1, index2 };
                        ZM_INFO = ("ZS" + i.ToString("0#") + l.ToString("0#") + j.ToString("0#") + k.ToString("0#"));
                        // j is deleted from cells listed for indx and index1, k from cells listed
                        // for X and index2.
                        iLoesch = fMV_X_WING_LOESCHEN(indx, X, index1, index2, j, k, iMaxSchritt);
                        if (iLoesch > 0)
                        {
                          // With iMaxSchritt at zero or below the first successful pattern ends
                          // the whole scan; otherwise the search moves on to the next index2.
                          if (iMaxSchritt <= 0) return iLoesch; else
                            continue;
                        }
                      }
                    }
                  }
                }
              }
              // Mirror of the search above with mode 2: index1 comes from indx's row, index2 from
              // X's row, index1 and index2 must share a column, and l is counted in index1's
              // column.
              X = STRONG_LINK_INDEX_IN_ZSBD(i, indx, 2);
              if ((X > -1) && (X < indx) && (Zelle[X].KandidatAnzahl == 2) && (Zelle[X].Kandidaten != Zelle[indx].Kandidaten))
              {
                if (i == Zelle[X].KandidatNr(1)) k = Zelle[X].KandidatNr(2); else k = Zelle[X].KandidatNr(1);
                foreach (int index1 in ALL_IX_AUS_ZEILE(indx, false))
                {
                  if ((index1 > indx) && (Zelle[index1].KandidatAnzahl == 2) && Zelle[index1].fIstKandidatInZelle(j) && (Zelle[index1].fIstKandidatInZelle(i) == false) && (Zelle[index1].fIstKandidatInZelle(k) == false))
                  {
                    if (j == Zelle[index1].KandidatNr(1)) l = Zelle[index1].KandidatNr(2); else l = Zelle[index1].KandidatNr(1);
                    foreach (int index2 in ALL_IX_AUS_ZEILE(X, false))
                    {
                      if ((index2 != X) && (Zelle[index2].KandidatAnzahl == 2) && Zelle[index2].fIstKandidatInZelle(k) && Zelle[index2].fIstKandidatInZelle(l) && (mTabsSpalt[index1] == mTabsSpalt[index2]) && (fKANDI_ANZ_AUS_SPALTE(index1, l) == 2))
                      {
                        ZM_INDEX = new int[] { indx, X, index1, index2 };
                        ZM_INFO = ("SZ" + i.ToString("0#") + l.ToString("0#") + j.ToString("0#") + k.ToString("0#"));
                        iLoesch = fMV_X_WING_LOESCHEN(indx, X, index1, index2, j, k, iMaxSchritt);
                        if (iLoesch > 0)
                        {
                          if (iMaxSchritt <= 0) return iLoesch; else
                            continue;
                        }
                      }
                    }
                  }
                }
              }
              #endregion
              #region Block_FALL
              // Block variant of mode 1 without the X < indx test: index1 lies in indx's block but
              // outside its column, index2 in X's block, and index1 and index2 share a row with l
              // counted in that row.
              X = STRONG_LINK_INDEX_IN_ZSBD(i, indx, 1);
              if ((X > -1) && (Zelle[X].KandidatAnzahl == 2) && (Zelle[X].Kandidaten != Zelle[indx].Kandidaten))
              {
                if (i == Zelle[X].KandidatNr(1)) k = Zelle[X].KandidatNr(2); else k = Zelle[X].KandidatNr(1);
                foreach (int index1 in ALL_IX_AUS_BLOCK(indx, false))
                {
                  if ((index1 > indx) && (mTabsSpalt[index1] != mTabsSpalt[indx]) && (Zelle[index1].KandidatAnzahl == 2) && Zelle[index1].fIstKandidatInZelle(j) && (Zelle[index1].fIstKandidatInZelle(i) == false) && (Zelle[index1].fIstKandidatInZelle(k) == false))
                  {
                    if (j == Zelle[index1].KandidatNr(1)) l = Zelle[index1].KandidatNr(2); else l = Zelle[index1].KandidatNr(1);
                    foreach (int index2 in ALL_IX_AUS_BLOCK(X, false))
                    {
                      if ((index2 != X) && (Zelle[index2].KandidatAnzahl == 2) && Zelle[index2].fIstKandidatInZelle(k) && Zelle[index2].fIstKandidatInZelle(l) && (mTabsZeile[index1] == mTabsZeile[index2]) && (fKANDI_ANZ_AUS_ZEILE(index1, l) == 2))
                      {
                        ZM_INDEX = new int[] { indx, X, index1, index2 };
                        ZM_INFO = ("ZB" + i.ToString("0#") + l.ToString("0#") + j.ToString("0#") + k.ToString("0#"));
                        iLoesch = fMV_X_WING_LOESCHEN(indx, X, index1, index2, j, k, iMaxSchritt);
                        if (iLoesch > 0)
                        {
                          if (iMaxSchritt <= 0) return iLoesch; else
                            continue;
                        }
                      }
                    }
                  }
                }
              }
              // Block variant of mode 2: index1 lies in indx's block but outside its row, index2
              // in X's block, and index1 and index2 share a column with l counted in that column.
              X = STRONG_LINK_INDEX_IN_ZSBD(i, indx, 2);
              if ((X > -1) && (Zelle[X].KandidatAnzahl == 2) && (Zelle[X].Kandidaten != Zelle[indx].Kandidaten))
              {
                if (kandI == 1) j = Zelle[indx].KandidatNr(2); else j = Zelle[indx].KandidatNr(1);
                if (i == Zelle[X].KandidatNr(1)) k = Zelle[X].KandidatNr(2); else k = Zelle[X].KandidatNr(1);
                foreach (int index1 in ALL_IX_AUS_BLOCK(indx, false))
                {
                  if ((index1 > indx) && (mTabsZeile[index1] != mTabsZeile[indx]) && (Zelle[index1].KandidatAnzahl == 2) && Zelle[index1].fIstKandidatInZelle(j) && (Zelle[index1].fIstKandidatInZelle(i) == false) && (Zelle[index1].fIstKandidatInZelle(k) == false))
                  {
                    if (j == Zelle[index1].KandidatNr(1)) l = Zelle[index1].KandidatNr(2); else l = Zelle[index1].KandidatNr(1);
                    foreach (int index2 in ALL_IX_AUS_BLOCK(X, false))
                    {
                      if ((index2 != X) && (Zelle[index2].KandidatAnzahl == 2) && Zelle[index2].fIstKandidatInZelle(k) && Zelle[index2].fIstKandidatInZelle(l) && (mTabsSpalt[index1] == mTabsSpalt[index2]) && (fKANDI_ANZ_AUS_SPALTE(index1, l) == 2))
                      {
                        ZM_INDEX = new int[] { indx, X, index1, index2 };
                        ZM_INFO = ("SB" + i.ToString("0#") + l.ToString("0#") + j.ToString("0#") + k.ToString("0#"));
                        iLoesch = fMV_X_WING_LOESCHEN(indx, X, index1, index2, j, k, iMaxSchritt);
                        if (iLoesch > 0)
                        {
                          if (iMaxSchritt <= 0) return iLoesch; else
                            continue;
                        }
                      }
                    }
                  }
                }
              }
              #endregion
            }
          }
        }
        // After a full scan this is the value of the last elimination call, or 0 if no pattern got
        // that far.
        return iLoesch;
      }
      finally
      {
      }
    }

    #region fMV_X_WING_LOESCHEN(...)
    /// <summary>
    /// Removes iLöschKandi1 from every cell fINTERSECTION_ZELLEN_VON lists for i1 and i3, and
    /// iLöschKandi2 from those listed for i2 and i4, skipping the four pattern cells, and sums what
    /// fLOESCHE_KANDIDAT reports. Returns 0 when nothing was removed, and also when iMaxSchritt is
    /// above zero and CCCs_SCHRITT_SPEICHERN returns false.
    /// </summary>
    private int fMV_X_WING_LOESCHEN(int i1, int i2, int i3, int i4, int iLöschKandi1, int iLöschKandi2, int iMaxSchritt)
    {
      int iLoesch = 0;
      mTechnik = (byte)LoesTechn.MultiValueXWING;

      foreach (int index1 in fINTERSECTION_ZELLEN_VON(i1, i3))
      {
        if ((index1 != i1) && (index1 != i2) && (index1 != i3) && (index1 != i4))
        {
          iLoesch += fLOESCHE_KANDIDAT(index1, iLöschKandi1);
        }
      }
      foreach (int index1 in fINTERSECTION_ZELLEN_VON(i2, i4))
      {
        if ((index1 != i1) && (index1 != i2) && (index1 != i3) && (index1 != i4))
        {
          iLoesch += fLOESCHE_KANDIDAT(index1, iLöschKandi2);
        }
      }
      if (iLoesch > 0)
      {
        if (iMaxSchritt <= 0) return iLoesch; else
          if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt) == true) return iLoesch;
      }
      return 0;
    }
    #endregion

    /// <summary>
    /// APE : Almost Pie Eyed
    /// wie ALmost Locked Candidates (ALC),
    /// nur dass in dem/den Kandidaten in X und Y die gemeinsame InterSection zusammengerechnet werden.
    /// X und Y können auch in einer Block*_Spalte* stehen, der Rest in der Zeile.
    /// X/Y in einem Block + RestBlock w. Zeile*_Spalte*
    /// ALC - Almost Locked Candidates - XY-Wing - pie eyed - APE - almost pie eyed
    /// </summary> 
    public int AlmostPairElimination(int iMaxSchritt)
    {
      int i, X, Y, iLoesch, iIndex;
      int iSchnittmengeAnz;
      int[] iVarX, iVarY;
      // nZelle is a scratch cell used only for its candidate mask: shared candidates, pair masks
      // and block-triple unions are all built in it.
      ZendaRix.ClsSudZelle nZelle = new ZendaRix.ClsSudZelle();
      int[] iInterSection;
      // iTrip holds the three two-candidate masks of a block triple, with -1 meaning none found;
      // iTripIX holds the two cells forming it.
      int[] iTrip = new int[3];
      int[] iTripIX = new int[2];
      try
      {
        CCCs_SCHRITT_SPEICHERN(0);
        // Every unordered pair Y < X of unsolved cells is tried once.
        for (Y = 0; Y < cellCount - 1; Y++)
        {
          if (Zelle[Y].KandidatAnzahl > 1)
          { // wenn nur ein Kandidat -> ganz normales hidden/naked single
            for (X = Y + 1; X < cellCount; X++)
            {
              if (Zelle[X].KandidatAnzahl > 1)
              {
                nZelle.Kandidaten = Zelle[Y].Kandidaten & Zelle[X].Kandidaten;
                // If Y and X share a region, equal values in both are impossible and those pairs
                // are left out: Y {1,2,3} and X {2,3,4} share 2 and 3, giving 3*3-2 = 7 pairs
                // instead of 9.
                if (fINDEX_IN_EINER_REGION(Y, X)) iSchnittmengeAnz = (Zelle[Y].KandidatAnzahl * Zelle[X].KandidatAnzahl) - nZelle.KandidatAnzahl;
                else iSchnittmengeAnz = Zelle[Y].KandidatAnzahl * Zelle[X].KandidatAnzahl;
                iVarX = new int[iSchnittmengeAnz];
                iVarY = new int[iSchnittmengeAnz];
                // iIndex serves as a flag here: 999 means some intersection cell has a single
                // candidate, and the pair is skipped.
                iInterSection = fINTERSECTION_ZELLEN_VON(Y, X);
                iIndex = 0;
                foreach (int i1 in iInterSection)
                {
                  Zelle[i1].FCfarbe = 0;
                  if (Zelle[i1].KandidatAnzahl == 1) iIndex = 999;
                }
                if (iIndex == 999) continue;
                for (i = 0; i < iSchnittmengeAnz; i++)
                {
                  iVarX[i] = 0;
                  iVarY[i] = 0;
                }
                //Kandidaten-Kreuzprodukt ermitteln, siehe: Wirklich freie Kandis
                iIndex = 0;
                // Builds every (Y value, X value) pair; an equal pair is kept only when Y and X
                // share no row, column or block, mirroring the subtraction in the array size.
                for (i = 1; i <= Zelle[Y].KandidatAnzahl; i++)
                {
                  for (int ii = 1; ii <= Zelle[X].KandidatAnzahl; ii++)
                  {
                    if ((Zelle[Y].KandidatNr(i) != Zelle[X].KandidatNr(ii)) || (Zelle[Y].KandidatNr(i) == Zelle[X].KandidatNr(ii)) && (mTabsZeile[Y] != mTabsZeile[X]) && (mTabsSpalt[Y] != mTabsSpalt[X]) && (mTabsBlock[Y] != mTabsBlock[X]))
                    {
                      iVarX[iIndex] = Zelle[Y].KandidatNr(i);
                      iVarY[iIndex] = Zelle[X].KandidatNr(ii);
                      iIndex++;
                    }
                  }
                }
                // Stops with 0 once mAbbruch is set.
                if (mAbbruch) return 0;
                // A pair is dropped when an intersection cell other than Y and X has exactly those
                // two candidates. With Y {1,2,4}, cells {1,4} and {2,4} drop (4,1) and (4,2).
                // Dropped entries become 0, and a bivalue cell causing a drop gets FCfarbe 5.
                foreach (int a in iInterSection)
                {
                  for (i = 0; i < iSchnittmengeAnz; i++)
                  {
                    nZelle.Kandidaten = 0;
                    nZelle.fSetzKandidatInZelle(iVarX[i]);
                    nZelle.fSetzKandidatInZelle(iVarY[i]);
                    if (a != Y && a != X && iVarX[i] != 0 && Zelle[a].Kandidaten == nZelle.Kandidaten)
                    {
                      iVarX[i] = 0;
                      iVarY[i] = 0;
                      if (Zelle[a].KandidatAnzahl == 2) Zelle[a].FCfarbe = 5;
                    }
                  }
                }
                //X und Y in der gleichen Zeile/Spalte und Unter/Obermengen??
                mTechnik = (byte)LoesTechn.AlmostPieEyed;
                // Y is passed first, so inside fAPE_LOESCHEN the parameter X is this method's Y. A
                // positive count with iMaxSchritt above zero does not stop the scan.
                iLoesch = fAPE_LOESCHEN(Y, X, iInterSection, iVarX, iVarY, iMaxSchritt);
                if (iLoesch > 0)
                {
                  if (iMaxSchritt <= 0) return iLoesch;
                }

                //X und Y im gleichen Block
                if (mTabsBlock[Y] == mTabsBlock[X])
                {
                  // Same-block case: the pairs are rebuilt without equal values, since both cells
                  // share the block.
                  for (i = 0; i < iSchnittmengeAnz; i++)
                  {
                    iVarX[i] = 0;
                    iVarY[i] = 0;
                  }
                  iIndex = 0;
                  for (i = 1; i <= Zelle[Y].KandidatAnzahl; i++)
                  {
                    for (int ii = 1; ii <= Zelle[X].KandidatAnzahl; ii++)
                    {
                      if (Zelle[Y].KandidatNr(i) != Zelle[X].KandidatNr(ii))
                      {
                        iVarX[iIndex] = Zelle[Y].KandidatNr(i);
                        iVarY[iIndex] = Zelle[X].KandidatNr(ii);
                        iIndex++;
                      }
                    }
                  }

                  // Reset for every pair so a triple found for an earlier pair is never reused.
                  iTrip[0] = -1; iTrip[1] = -1; iTrip[2] = -1;
                  // Finds the first two other cells of Y's block whose combined candidates number
                  // exactly three. {3,5} and {5,7} give {3,5,7}, stored as masks {5,7}, {3,7} and
                  // {3,5} by removing one candidate at a time and setting it back.
                  int[] blockIX = ALL_IX_AUS_BLOCK(Y, false);
                  foreach (int a1 in blockIX)
                  {
                    if ((a1 != Y) && (a1 != X))
                    {
                      foreach (int a2 in blockIX)
                      {
                        if ((a2 != Y) && (a2 != X) && (a1 != a2))
                        {
                          nZelle.Kandidaten = Zelle[a1].Kandidaten | Zelle[a2].Kandidaten;
                          if (nZelle.KandidatAnzahl == 3)
                          {
                            iIndex = 0;
                            for (i = 1; i <= 3; i++)
                            {
                              // iLoesch only carries a candidate number here; fAPE_LOESCHEN
                              // reassigns it before it is returned.
                              iLoesch = nZelle.KandidatNr(i);
                              nZelle.fLoeschKandidatInZelle(iLoesch, false, false);
                              iTrip[iIndex++] = nZelle.Kandidaten;
                              nZelle.fSetzKandidatInZelle(iLoesch);
                            }
                            iTripIX[0] = a1; iTripIX[1] = a2;
                            // This break leaves the a2 loop; the check below then leaves the a1
                            // loop, so only the first triple is used.
                            break;
                          }
                        }
                      }
                      if (iTrip[0] != -1)
                      {
                        break;
                      }
                    }
                  }
                  if (iTrip[0] != -1)
                  {
                    // Besides the intersection test, any pair equal to one of the triple's masks
                    // is dropped, and both triple cells get FCfarbe 5.
                    foreach (int a in iInterSection)
                    {
                      for (i = 0; i < iSchnittmengeAnz; i++)
                      {
                        nZelle.Kandidaten = 0;
                        nZelle.fSetzKandidatInZelle(iVarX[i]);
                        nZelle.fSetzKandidatInZelle(iVarY[i]);
                        if (a != Y && a != X && iVarX[i] != 0 && Zelle[a].Kandidaten == nZelle.Kandidaten)
                        {
                          iVarX[i] = 0;
                          iVarY[i] = 0;
                          if (Zelle[a].KandidatAnzahl == 2) Zelle[a].FCfarbe = 5;
                        }
                        if ((iTrip[0] != -1) && (iVarX[i] != 0))
                        {
                          for (int k = 0; k < 3; k++)
                          {
                            if (iTrip[k] == nZelle.Kandidaten)
                            {
                              iVarX[i] = 0;
                              iVarY[i] = 0;
                              Zelle[iTripIX[0]].FCfarbe = 5;
                              Zelle[iTripIX[1]].FCfarbe = 5;
                              break;
                            }
                          }
                        }
                      }
                    }

                    // Second elimination run with the reduced pair list, under mTechnik
                    // DeadlyPattern.
                    mTechnik = (byte)LoesTechn.DeadlyPattern;
                    iLoesch = fAPE_LOESCHEN(Y, X, iInterSection, iVarX, iVarY, iMaxSchritt);
                    if (iLoesch > 0)
                    {
                      if (iMaxSchritt <= 0) return iLoesch;
                    }
                  }
                }

                // Colors are cleared after each pair; an early return skips this, so the found
                // pattern's markings stay on the board.
                for (i = 0; i < cellCount; i++)
                  Zelle[i].FCfarbe = 0;
              }
            }
          }
        }
        return 0;
      }
      finally
      {
        nZelle = null;
        iTrip = null;
        iTripIX = null;
        iInterSection = null;
      }

    }
    /// <summary>
    /// Collects the values of X and Y that still appear in a surviving pair, then removes every
    /// other candidate from X and afterwards from Y. X {1,2,4} with survivors {1,2} gives the XOR
    /// {4}, so 4 is deleted. Each step can end the call under the iMaxSchritt rule; otherwise the
    /// count of the Y step is returned.
    /// </summary>
    private int fAPE_LOESCHEN(int X, int Y, int[] InterZellenVonXY, int[] iVarX, int[] iVarY, int iMaxSchritt)
    {
      int iLoesch_IST = 0;
      ZendaRix.ClsSudZelle wZelle = new ZendaRix.ClsSudZelle();
      ZendaRix.ClsSudZelle wZZelle = new ZendaRix.ClsSudZelle();
      ZendaRix.ClsSudZelle wYZelle = new ZendaRix.ClsSudZelle();

      wZZelle.Kandidaten = 0;
      wYZelle.Kandidaten = 0;
      // wZZelle gathers the first cell's surviving values from iVarX, wYZelle the second cell's
      // from iVarY.
      for (int i = 0; i < iVarX.Length; i++)
      {
        wZZelle.fSetzKandidatInZelle(iVarX[i]);
        wYZelle.fSetzKandidatInZelle(iVarY[i]);
      }
      // ZM_INDEX starts as the intersection cells and is extended with both base cells; this is
      // repeated before the second step.
      ZM_INDEX = InterZellenVonXY;  // im Index stehen die Schnittmengen-Zellen der beiden Basiszellen
      ZM_ERGAENZEN(-1, -1, Y);
      ZM_ERGAENZEN(-1, -1, X);
      iLoesch_IST = 0;
      // True only when X holds a candidate missing from every surviving pair; FCfarbe 3 marks both
      // base cells.
      if (Zelle[X].Kandidaten != wZZelle.Kandidaten)
      {
        Zelle[X].FCfarbe = 3; Zelle[Y].FCfarbe = 3;
        wZelle.Kandidaten = Zelle[X].Kandidaten ^ wZZelle.Kandidaten;
        for (int j = 1; j <= wZelle.KandidatAnzahl; j++)
        {
          iLoesch_IST += fLOESCHE_KANDIDAT(X, wZelle.KandidatNr(j));
        }
      }
      if (iLoesch_IST > 0)
      {
        if (iMaxSchritt <= 0) return iLoesch_IST; else
          if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt) == true) return iLoesch_IST;
      }

      ZM_INDEX = InterZellenVonXY;  // im Index stehen die Schnittmengen-Zellen der beiden Basiszellen
      ZM_ERGAENZEN(-1, -1, Y);
      ZM_ERGAENZEN(-1, -1, X);
      iLoesch_IST = 0;
      // Same test and deletion for the second cell.
      if (Zelle[Y].Kandidaten != wYZelle.Kandidaten)
      {
        Zelle[X].FCfarbe = 3; Zelle[Y].FCfarbe = 3;
        wZelle.Kandidaten = Zelle[Y].Kandidaten ^ wYZelle.Kandidaten;
        for (int j = 1; j <= wZelle.KandidatAnzahl; j++)
        {
          iLoesch_IST += fLOESCHE_KANDIDAT(Y, wZelle.KandidatNr(j));
        }
      }
      if (iLoesch_IST > 0)
      {
        if (iMaxSchritt <= 0) return iLoesch_IST; else
          if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt) == true) return iLoesch_IST;
      }

      // Reached only when no step returned; the base-cell marks are cleared.
      Zelle[X].FCfarbe = 0;
      Zelle[Y].FCfarbe = 0;
      return iLoesch_IST;
    }



    /// <summary>
    /// ATE : Almost Triple Eyed
    /// wie ALmost Locked Candidates (ALC),
    /// nur dass in dem/den Kandidaten in X, Y, Z die gemeinsame InterSection zusammengerechnet werden.
    /// X, Y, Z können auch in einer Block*_Spalte* stehen, der Rest in der Zeile.
    /// X, Y und Z in einem Block + RestBlock w. Zeile*_Spalte*
    /// ALC - Almost Locked Candidates - XY-Wing - pie eyed - APE - almost pie eyed
    /// </summary> 
    public int AlmostTripleElimination(int iMaxSchritt)
    {
      int i, j, X, Y, Z, iLoesch,
          iSchnittmengeAnz, iIndex;
      int[] iVarX, iVarY, iVarZ,
          InterZellenVonXYZ;
      int[] iTrip1 = new int[3];
      int[] iTrip2 = new int[3];
      ZendaRix.ClsSudZelle nZelle = new ZendaRix.ClsSudZelle();
      try
      {
        CCCs_SCHRITT_SPEICHERN(0);
        // Every triple Y < X < Z of unsolved cells is tried. This is cubic in cellCount, hence the
        // mAbbruch checks inside the loops.
        for (Y = 0; Y < cellCount - 2; Y++)
        {
          if (Zelle[Y].KandidatAnzahl > 1)
          { // wenn nur ein Kandidat -> ganz normales hidden/naked single
            for (X = Y + 1; X < cellCount - 1; X++)
            {
              if (Zelle[X].KandidatAnzahl > 1)
              {
                for (Z = X + 1; Z < cellCount; Z++)
                {
                  if (Zelle[Z].KandidatAnzahl > 1)
                  {
                    if (mAbbruch) return 0;
                    // Triples with no intersection cells are skipped, and so are those with a
                    // solved intersection cell, using the same 999 flag as for pairs.
                    InterZellenVonXYZ = fINTERSECTION_ZELLEN_VON(Y, X, Z);
                    if (InterZellenVonXYZ.Length == 0) continue;
                    iIndex = 0;
                    foreach (int i1 in InterZellenVonXYZ)
                    {
                      Zelle[i1].FCfarbe = 0;
                      if (Zelle[i1].KandidatAnzahl == 1) iIndex = 999;
                    }
                    if (iIndex == 999) continue;
                    // Arrays take the full product; entries left unfilled stay 0 and are skipped
                    // later like dropped ones.
                    iSchnittmengeAnz = Zelle[Y].KandidatAnzahl * Zelle[X].KandidatAnzahl * Zelle[Z].KandidatAnzahl;  // : 7 * 6 * 2 = 84
                    iVarX = new int[iSchnittmengeAnz];
                    iVarY = new int[iSchnittmengeAnz];
                    iVarZ = new int[iSchnittmengeAnz];

                    //Kandidaten-Kreuzprodukt ermitteln, siehe: Wirklich freie Kandis
                    iIndex = 0;
                    for (i = 1; i <= Zelle[Y].KandidatAnzahl; i++)
                    {
                      for (j = 1; j <= Zelle[X].KandidatAnzahl; j++)
                      {
                        for (int ii = 1; ii <= Zelle[Z].KandidatAnzahl; ii++)
                        {
                          // The triple loop can run long. DoEvents keeps the form responsive and
                          // lets mAbbruch be set during the run; the rating thread's board "CT"
                          // must not pump the form's messages.
                          if (Name != "CT") Application.DoEvents();
                          if (mAbbruch) return 0;
                          // yx, yz and yxz are the values tried in Y, X and Z.
                          int yx = Zelle[Y].KandidatNr(i),
                             yz = Zelle[X].KandidatNr(j),
                             yxz = Zelle[Z].KandidatNr(ii);

                          // A value may repeat only between cells that share no row, column or
                          // block; all three equal needs every two of the cells to be apart in all
                          // three ways.
                          if ((yx != yz && yx != yxz && yz != yxz) ||  // Aller drei Kandidaten sind ungleich 
                               (yx == yz && yx != yxz && yz != yxz && ((mTabsZeile[Y] != mTabsZeile[X]) && (mTabsSpalt[Y] != mTabsSpalt[X]) && (mTabsBlock[Y] != mTabsBlock[X]))) ||  // X/Y paarig
                               (yx != yz && yx == yxz && yz != yxz && ((mTabsZeile[Y] != mTabsZeile[Z]) && (mTabsSpalt[Y] != mTabsSpalt[Z]) && (mTabsBlock[Y] != mTabsBlock[Z]))) ||   // X/Z paarig
                               (yx != yz && yx != yxz && yz == yxz && ((mTabsZeile[X] != mTabsZeile[Z]) && (mTabsSpalt[X] != mTabsSpalt[Z]) && (mTabsBlock[X] != mTabsBlock[Z]))) ||  // Y/Z paarig
                               (yx == yz && yx == yxz && ((mTabsZeile[Y] != mTabsZeile[X]) && (mTabsZeile[Y] != mTabsZeile[Z]) && (mTabsZeile[X] != mTabsZeile[Z])) && ((mTabsSpalt[Y] != mTabsSpalt[X]) && (mTabsSpalt[Y] != mTabsSpalt[Z]) && (mTabsSpalt[X] != mTabsSpalt[Z])) && ((mTabsBlock[Y] != mTabsBlock[X]) && (mTabsBlock[Y] != mTabsBlock[Z]) && (mTabsBlock[X] != mTabsBlock[Z])))  // X/Y/Z paarig
                            )
                          {
                            iVarX[iIndex] = yx;
                            iVarY[iIndex] = yz;
                            iVarZ[iIndex] = yxz;
                            iIndex++;
                          }
                        }
                      }
                    }

                    // Prüfung auf unnötige Kandidaten
                    foreach (int iVar in InterZellenVonXYZ)
                    {
                      for (i = 0; i < iSchnittmengeAnz; i++)
                      {
                        // 0 marks a dropped or unused entry.
                        if (iVarX[i] == 0) continue;
                        nZelle.Kandidaten = 0;
                        nZelle.fSetzKandidatInZelle(iVarX[i]);
                        nZelle.fSetzKandidatInZelle(iVarY[i]);
                        nZelle.fSetzKandidatInZelle(iVarZ[i]);

                        if (Zelle[iVar].Kandidaten == nZelle.Kandidaten)
                        { //nur einbeziehen, wenn jetzt die kleinste Kandilmenge in einer Zelle ist
                          iVarX[i] = 0;
                          iVarY[i] = 0;
                          iVarZ[i] = 0;
                          Zelle[iVar].FCfarbe = 5;
                        }
                        else if (Zelle[iVar].KandidatAnzahl == 2)
                          if ((Zelle[iVar].fIstKandidatInZelle(nZelle.KandidatNr(1)) && Zelle[iVar].fIstKandidatInZelle(nZelle.KandidatNr(2))) ||
                              (Zelle[iVar].fIstKandidatInZelle(nZelle.KandidatNr(1)) && Zelle[iVar].fIstKandidatInZelle(nZelle.KandidatNr(3))) ||
                              (Zelle[iVar].fIstKandidatInZelle(nZelle.KandidatNr(2)) && Zelle[iVar].fIstKandidatInZelle(nZelle.KandidatNr(3))))
                          {
                            iVarX[i] = 0;
                            iVarY[i] = 0;
                            iVarZ[i] = 0;
                            Zelle[iVar].FCfarbe = 5;
                          }
                      }
                    }

                    mTechnik = (byte)LoesTechn.ReispilzTriple;
                    // Y is passed first, so fATE_LOESCHEN's X is this method's Y and its Y is this
                    // X.
                    iLoesch = fATE_LOESCHEN(Y, X, Z, InterZellenVonXYZ, iVarX, iVarY, iVarZ, iMaxSchritt);
                    if (iLoesch > 0)
                    {
                      // continue goes on with the next Z.
                      if (iMaxSchritt <= 0) return iLoesch; else
                        continue;
                    }

                  }
                }
              }
            }
          }
        }
        return 0;
      }
      finally
      {
        nZelle = null;
        iTrip1 = null;
        iTrip2 = null;
        InterZellenVonXYZ = null;
      }
    }
    /// <summary>
    /// Works like fAPE_LOESCHEN with three cells. wZZelle, wYZelle and wXZelle collect the
    /// surviving values of the first, second and third cell, and each cell in turn loses the
    /// candidates absent from every combination. Each step rebuilds ZM_INDEX, marks all three cells
    /// with FCfarbe 3 when it deletes, and may end the call under the iMaxSchritt rule; otherwise
    /// the third step's count is returned.
    /// </summary>
    private int fATE_LOESCHEN(int X, int Y, int Z, int[] InterZellenVonXYZ, int[] iVarX, int[] iVarY, int[] iVarZ, int iMaxSchritt)
    {
      int iLoesch_IST = 0;
      ZendaRix.ClsSudZelle wZelle = new ZendaRix.ClsSudZelle();
      ZendaRix.ClsSudZelle wZZelle = new ZendaRix.ClsSudZelle();
      ZendaRix.ClsSudZelle wYZelle = new ZendaRix.ClsSudZelle();
      ZendaRix.ClsSudZelle wXZelle = new ZendaRix.ClsSudZelle();

      wZZelle.Kandidaten = 0;
      wYZelle.Kandidaten = 0;
      wXZelle.Kandidaten = 0;
      for (int j = 0; j < iVarX.Length; j++)  // ermittle mit den X,Y,Z-Kandidaten-Teilmengen die relevante Kandidaten-Klein-Menge
      {
        wZZelle.fSetzKandidatInZelle(iVarX[j]);
        wYZelle.fSetzKandidatInZelle(iVarY[j]);
        wXZelle.fSetzKandidatInZelle(iVarZ[j]);
      }
      ZM_INDEX = InterZellenVonXYZ;  // im Index stehen die Schnittmengen-Zellen der Basiszellen
      ZM_ERGAENZEN(-1, -1, Y);
      ZM_ERGAENZEN(-1, -1, X);
      ZM_ERGAENZEN(-1, -1, Z);
      iLoesch_IST = 0;
      if (Zelle[X].Kandidaten != wZZelle.Kandidaten)
      {
        Zelle[X].FCfarbe = 3; Zelle[Y].FCfarbe = 3; Zelle[Z].FCfarbe = 3;
        wZelle.Kandidaten = Zelle[X].Kandidaten ^ wZZelle.Kandidaten;
        for (int j = 1; j <= wZelle.KandidatAnzahl; j++)
        {
          iLoesch_IST += fLOESCHE_KANDIDAT(X, wZelle.KandidatNr(j));
        }
      }
      if (iLoesch_IST > 0)
      {
        if (iMaxSchritt <= 0) return iLoesch_IST; else
          if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt) == true) return iLoesch_IST;
      }

      ZM_INDEX = InterZellenVonXYZ;  // im Index stehen die Schnittmengen-Zellen der Basiszellen
      ZM_ERGAENZEN(-1, -1, Y);
      ZM_ERGAENZEN(-1, -1, X);
      ZM_ERGAENZEN(-1, -1, Z);
      iLoesch_IST = 0;
      if (Zelle[Y].Kandidaten != wYZelle.Kandidaten)
      {
        Zelle[X].FCfarbe = 3; Zelle[Y].FCfarbe = 3; Zelle[Z].FCfarbe = 3;
        wZelle.Kandidaten = Zelle[Y].Kandidaten ^ wYZelle.Kandidaten;
        for (int j = 1; j <= wZelle.KandidatAnzahl; j++)
        {
          iLoesch_IST += fLOESCHE_KANDIDAT(Y, wZelle.KandidatNr(j));
        }
      }
      if (iLoesch_IST > 0)
      {
        if (iMaxSchritt <= 0) return iLoesch_IST; else
          if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt) == true) return iLoesch_IST;
      }

      ZM_INDEX = InterZellenVonXYZ;  // im Index stehen die Schnittmengen-Zellen der Basiszellen
      ZM_ERGAENZEN(-1, -1, Y);
      ZM_ERGAENZEN(-1, -1, X);
      ZM_ERGAENZEN(-1, -1, Z);
      iLoesch_IST = 0;
      if (Zelle[Z].Kandidaten != wXZelle.Kandidaten)
      {
        Zelle[X].FCfarbe = 3; Zelle[Y].FCfarbe = 3; Zelle[Z].FCfarbe = 3;
        wZelle.Kandidaten = Zelle[Z].Kandidaten ^ wXZelle.Kandidaten;
        for (int j = 1; j <= wZelle.KandidatAnzahl; j++)
        {
          iLoesch_IST += fLOESCHE_KANDIDAT(Z, wZelle.KandidatNr(j));
        }
      }
      if (iLoesch_IST > 0)
      {
        if (iMaxSchritt <= 0) return iLoesch_IST; else
          if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt) == true) return iLoesch_IST;
      }
      return iLoesch_IST;
    }

    /// <summary>
    /// Returns true only if, in each of iIndex's row, column and block, exactly two other cells
    /// hold iKandi and are either bivalue or listed in iInd with three candidates. With three
    /// entries in iInd it first fails when either other candidate of the cell has a count above 2
    /// in any of its units.
    /// </summary>
    private bool fBUG_ZUSATZ_KANDI_DA(int iIndex, int iKandi, params int[] iInd)
    {
      int i, j;
      // zum BIG_field - entscheidende Unterscheidung zum UR_BUG - der einzelne Kandidat im BIG-field;
      // wenn alle Zelle/Spalte/Block-Info-Blöcke eine andere Einstellung haben,
      // dann geht der UR_BUG nicht.  ==> prüfen für die 3 ZellKandidaten
      // wenn ein oder beide anderen Kandidaten 1-zählig sind => UR_BUG geht nicht!!
      if (iInd.Length == 3)
      {
        // i and j collect the cell's candidates other than iKandi; with more than two such
        // candidates, j ends up as the last one.
        i = -1;
        j = -1;
        foreach (int iKa in Zelle[iIndex].fAlleKandidatenAusZelle())
        {
          if (iKa != iKandi)
            if (i == -1) i = iKa;
            else j = iKa;
        }
        if ((fKANDI_ANZ_AUS_ZEILE(iIndex, i) > 2) || (fKANDI_ANZ_AUS_SPALTE(iIndex, i) > 2) || (fKANDI_ANZ_AUS_BLOCK(iIndex, i) > 2) || (fKANDI_ANZ_AUS_ZEILE(iIndex, j) > 2) || (fKANDI_ANZ_AUS_SPALTE(iIndex, j) > 2) || (fKANDI_ANZ_AUS_BLOCK(iIndex, j) > 2))
        {
          return false;
        }
      }
      int iI;
      int[] iArr = new int[0];
      // iZ values 0, 1 and 2 select the cell lists of iIndex's row, column and block from
      // mZeilenIndex, mSpaltenIndex and mBlockIndex.
      for (int iZ = 0; iZ < 3; iZ++)
      {
        switch (iZ)
        {
          case 0:
            iArr = mZeilenIndex[mTabsZeile[iIndex]];
            break;
          case 1:
            iArr = mSpaltenIndex[mTabsSpalt[iIndex]];
            break;
          case 2:
            iArr = mBlockIndex[mTabsBlock[iIndex]];
            break;
        }
        iI = 0;
        foreach (int Teilmenge in iArr)
        {
          if (Teilmenge != iIndex)
          {
            // A bivalue cell holding iKandi is counted here and a listed three-candidate cell by
            // the inner loop, so one {iKandi, 6} cell plus one listed triple cell make 2.
            if ((Zelle[Teilmenge].fIstKandidatInZelle(iKandi)) && Zelle[Teilmenge].KandidatAnzahl == 2) iI++;
            foreach (int indx in iInd)
              if ((Teilmenge == indx) && Zelle[Teilmenge].fIstKandidatInZelle(iKandi) && Zelle[Teilmenge].KandidatAnzahl == 3) iI++;
          }
        }
        // Any unit whose count is not exactly 2 fails at once.
        if (iI != 2) return false;
      }
      return true;
    }
  }
}

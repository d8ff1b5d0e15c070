/*
 * Searches the candidate grid for uniqueness rectangles and clears candidates through
 * fLOESCHE_KANDIDAT when one allows it. Each cell with exactly two candidates supplies a digit
 * pair. Every four-cell rectangle on two rows and two columns whose corners all hold that pair is
 * sorted by how many candidates each corner has, and those counts pick the variant tests that run.
 * iTechnik limits them to one variant or, above 80, allows all. A hit sets mTechnik, ZM_INDEX and
 * ZM_INFO, then returns at once or, with a positive iMaxSchritt, returns only when
 * CCCs_SCHRITT_SPEICHERN reports true. Unique_III and Unique_IV go through fUR_III_ELIMINIEREN and
 * fUR_IV_ELIMINIEREN.
 */
using ZendaRix;

namespace MitaRex {
    public partial class SudokuBoard {
        /// <summary>
        /// Returns the count summed from fLOESCHE_KANDIDAT for the hit that ends the search, or 0
        /// when nothing ends it. iTechnik is compared against LoesTechn values, and any value above
        /// 80 passes every variant gate. With iMaxSchritt at or below 0 the first positive count
        /// returns. Above 0, each hit is saved with CCCs_SCHRITT_SPEICHERN(iMaxSchritt) and the
        /// search goes on until that call returns true. Counts from fUR_III_ELIMINIEREN and
        /// fUR_IV_ELIMINIEREN end the method only when iMaxSchritt is at or below 0.
        /// </summary>
        public int FindUniquenessRectangle(int iTechnik, int iMaxSchritt) {
            // The early return comes before the step-0 save below, so a board without MitLoesung
            // gets no saved entry at all from this call.
            if(! MitLoesung) { //UniqueRectangle nur bei bekannter Lösung
                return 0;
            }
            // iTemp, iTemp1 and iTemp2 change meaning from block to block. In the classification
            // they are corner counts; in the Unique_VII part they become loop indices and a swap
            // slot. Their values are only meaningful right after the block that set them.
            int myZeile, x, i, j, k;
            int iDel = 0, iCol = 0;
            int iPosKand1, iPosKand2;
            int iRunde;
            // bNachKanten is reset for each one-bivalue rectangle. Once the 3D test matches, it
            // ends that round loop and skips the tag 3 and tag 4 block.
            bool bNachKanten = false;
            // iSpalt_IX1 and iSpalt_IX2 become the two other corners of the rectangle spanned by x
            // and Spalt. The -1 start values are overwritten before any read.
            int iSpalt_IX1 = -1, iSpalt_IX2 = -1;
            int iKandi, iKan1, iKan2;
            int iCoord1, iCoord2, iCoord3;
            // aCoord is a single array for the whole call. Every rectangle refills its four slots,
            // and the one-bivalue branch reorders them in place so that slot 0 holds the bivalue
            // corner.
            int[] aCoord = new int[4];
            int iTemp;
            int iTemp1, iTemp2, iTemp3;
            int[] aTemp1;
            // sCUR encodes the current pair as two two-digit numbers and is appended to every
            // ZM_INFO tag set below.
            string sCUR = string.Empty;
            // Scratch cells used only to hold combined candidate masks and a digit read from them.
            // They are created once and reused for every rectangle.
            ClsSudZelle ZL_Temp = new ClsSudZelle();
            ClsSudZelle ZL_Temp2 = new ClsSudZelle();
            ClsSudZelle ZL_Temp3 = new ClsSudZelle(); //temporäre lokale Zelle
            // Runs once per call, before any candidate is touched, and with 0 rather than
            // iMaxSchritt, unlike every later save.
            CCCs_SCHRITT_SPEICHERN(0); //Zustand 0.Eintrag eintragen

            // The outer cell j only supplies the digit pair. The rectangle search below scans
            // every cell as x whether or not it is j, so a pair held by several bivalue cells is
            // searched once per such cell.
            for(j = 0; j < cellCount; j++) {
                // NumDigits is indexed by a candidate bitmask and gives its digit count. A count
                // of 2 marks a bivalue cell, whose mask iKandi is then the pair every corner must
                // contain.
                if(NumDigits[Zelle[j].Kandidaten] == 2) {
                    iKandi = Zelle[j].Kandidaten;
                    iKan1 = Zelle[j].KandidatNr(1);
                    iKan2 = Zelle[j].KandidatNr(2);
                    // The format "0#" pads a digit below 10 with a leading zero, so the pair 3 and
                    // 7 becomes "0307".
                    sCUR = iKan1.ToString("0#") + iKan2.ToString("0#");
                    // Every cell is tried as the rectangle's first corner x; mTabsZeile gives its
                    // row.
                    for(x = 0; x < cellCount; x++) {
                        myZeile = mTabsZeile[x];
                        // Starting at myZeile + 1 keeps the second row strictly below x's row. As
                        // a result x and Spalt never share a row, and each row pair is met once
                        // with x on the upper row.
                        for(i = myZeile + 1; i < gridSize; i++) {
                            // i * gridSize is the first index of row i when cells are numbered row
                            // by row with gridSize per row, the numbering the column arithmetic
                            // below relies on. Spalt is taken as the corner diagonal to x.
                            foreach(int Spalt in ALL_IX_AUS_ZEILE(i * gridSize, false)) {
                                // Index % gridSize is the column, so adding Spalt's column and
                                // subtracting x's moves x sideways within its own row. Example
                                // with gridSize 9: x = 10 (row 1, column 1) and Spalt = 33 (row 3,
                                // column 6) give iSpalt_IX1 = 10 + 6 - 1 = 15, which is row 1,
                                // column 6.
                                iSpalt_IX1 = x + (Spalt % gridSize) - (x % gridSize);
                                // The mirror step moves Spalt to x's column within Spalt's row.
                                // With the same example, iSpalt_IX2 = 33 + 1 - 6 = 28, row 3
                                // column 1. So x and Spalt form one diagonal, and iSpalt_IX1 and
                                // iSpalt_IX2 the other.
                                iSpalt_IX2 = Spalt + (x % gridSize) - (Spalt % gridSize);
                                // Colour regions carry a digit rule too: swapping the pair keeps
                                // them only when x shares its mTabsFarbB value with the corner of
                                // its row or of its column. Else the rectangle is no deadly
                                // pattern and is skipped.
                                if(mTabsFarbB[x] != mTabsFarbB[iSpalt_IX1] &&
                                    mTabsFarbB[x] != mTabsFarbB[iSpalt_IX2]) continue;
                                // All four corners must hold both pair digits. x < iSpalt_IX1 puts
                                // Spalt's column strictly right of x's: equal columns would make
                                // iSpalt_IX1 equal x, so one-column shapes are dropped and each
                                // rectangle is counted once. The row and column equalities recheck
                                // the corner geometry through the lookup tables. The nested block
                                // test then accepts the rectangle only when the row-mates share
                                // blocks pairwise, or the column-mates do.
                                if((Zelle[x].Kandidaten & iKandi) == iKandi &&
                                    (Zelle[Spalt].Kandidaten & iKandi) == iKandi &&
                                    (Zelle[iSpalt_IX1].Kandidaten & iKandi) == iKandi &&
                                    (Zelle[iSpalt_IX2].Kandidaten & iKandi) == iKandi &&
                                    x < iSpalt_IX1
                                    && mTabsZeile[x] == mTabsZeile[iSpalt_IX1] &&
                                    mTabsZeile[iSpalt_IX2] == mTabsZeile[Spalt] &&
                                    mTabsSpalt[x] == mTabsSpalt[iSpalt_IX2] &&
                                    mTabsSpalt[iSpalt_IX1] == mTabsSpalt[Spalt])
                                    if((mTabsBlock[x] == mTabsBlock[iSpalt_IX1] && mTabsBlock[iSpalt_IX2] == mTabsBlock[Spalt])
                                        || (mTabsBlock[x] == mTabsBlock[iSpalt_IX2] && mTabsBlock[iSpalt_IX1] == mTabsBlock[Spalt])) {
                                        // Slots are x, its diagonal Spalt, then iSpalt_IX1 in x's
                                        // row and iSpalt_IX2 in x's column. Slots 0 and 1 form one
                                        // diagonal, slots 2 and 3 the other.
                                        aCoord[0] = x;
                                        aCoord[1] = Spalt;
                                        aCoord[2] = iSpalt_IX1;
                                        aCoord[3] = iSpalt_IX2;
                                        // Type 1 needs three corners holding only the pair and one
                                        // corner with extra digits. A value above 80 lets this
                                        // variant and every later one run in the same call.
                                        if(iTechnik == (int)LoesTechn.Unique_I || iTechnik > 80) { //TYP-1
                                            // iTemp counts bivalue corners. iTemp1 records which
                                            // corners are bivalue as bits 1, 2, 4 and 8 for x,
                                            // Spalt, iSpalt_IX1 and iSpalt_IX2.
                                            iTemp = 0;
                                            iTemp1 = 0;
                                            if(NumDigits[Zelle[x].Kandidaten] == 2) {
                                                ++iTemp;
                                                ++iTemp1;
                                            }
                                            if(NumDigits[Zelle[Spalt].Kandidaten] == 2) {
                                                ++iTemp;
                                                iTemp1 += 2;
                                            }
                                            if(NumDigits[Zelle[iSpalt_IX1].Kandidaten] == 2) {
                                                ++iTemp;
                                                iTemp1 += 4;
                                            }
                                            if(NumDigits[Zelle[iSpalt_IX2].Kandidaten] == 2) {
                                                ++iTemp;
                                                iTemp1 += 8;
                                            }
                                            // With three bivalue corners the bits sum to 15 minus
                                            // the bit of the odd corner: 14 means x, 13 Spalt, 11
                                            // iSpalt_IX1 and 7 iSpalt_IX2. Example: x, iSpalt_IX1
                                            // and iSpalt_IX2 bivalue give 1 + 4 + 8 = 13, so Spalt
                                            // is the corner to clear.
                                            if(iTemp == 3)
                                                switch(iTemp1) {
                                                    case 14:
                                                        iDel = x;
                                                        break;
                                                    case 13:
                                                        iDel = Spalt;
                                                        break;
                                                    case 11:
                                                        iDel = iSpalt_IX1;
                                                        break;
                                                    case 7:
                                                        iDel = iSpalt_IX2;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            // Both pair digits go from the one corner with extras,
                                            // leaving only its extras. ZM_INFO starts with the
                                            // number of bivalue corners, here "3"; later tags
                                            // start with "2" or "1" the same way.
                                            if(iTemp == 3) {
                                                mTechnik = (byte)LoesTechn.Unique_I;
                                                ZM_INDEX = aCoord;
                                                ZM_INFO = "3" + sCUR;
                                                iCol = 0;
                                                iCol += fLOESCHE_KANDIDAT(iDel, iKan1); //Stelle: >= 0 
                                                iCol += fLOESCHE_KANDIDAT(iDel, iKan2);
                                                // A positive iCol is a hit. With iMaxSchritt above 0
                                                // the step is saved, and the search stops only when
                                                // that save returns true; otherwise the first hit
                                                // returns. Every direct removal below follows the
                                                // same pattern.
                                                if(iCol > 0) {
                                                    if(iMaxSchritt > 0) {
                                                        if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                    } else
                                                        return iCol;
                                                }
                                            }
                                        }
                                        // The corners are now grouped by candidate count: iTemp
                                        // counts bivalue corners, iTemp1 corners with exactly
                                        // three candidates, and iTemp2 corners with more. Because
                                        // every corner holds the pair, every corner falls into
                                        // exactly one group and the three counts add up to 4.
                                        iTemp = 0;
                                        iTemp1 = 0; //TYP-2 bzw. TYP-3
                                        iTemp2 = 0;
                                        int i1DA = 0, i2D1K = 0, iMehrK = 0;
                                        // Each array collects its group's corners in aCoord order,
                                        // filled through i1DA, i2D1K and iMehrK. Unfilled slots
                                        // keep 0, and the tests below read only as many entries as
                                        // the group's count.
                                        int[] aixTyUR2a = new int[4]; //Zellen mit 2 Kandidaten
                                        int[] aixTyUR2b = new int[4]; //Zellen mit 3 Kandidaten
                                        int[] aixTyUR2c = new int[4]; //Zellen mit mehr als 3 Kandidaten
                                        if(NumDigits[Zelle[x].Kandidaten] == 2) {
                                            ++iTemp;
                                            aixTyUR2a[i1DA++] = x;
                                        }
                                        if(NumDigits[Zelle[Spalt].Kandidaten] == 2) {
                                            ++iTemp;
                                            aixTyUR2a[i1DA++] = Spalt;
                                        }
                                        if(NumDigits[Zelle[iSpalt_IX1].Kandidaten] == 2) {
                                            ++iTemp;
                                            aixTyUR2a[i1DA++] = iSpalt_IX1;
                                        }
                                        if(NumDigits[Zelle[iSpalt_IX2].Kandidaten] == 2) {
                                            ++iTemp;
                                            aixTyUR2a[i1DA++] = iSpalt_IX2;
                                        }
                                        if(NumDigits[Zelle[x].Kandidaten] == 3) {
                                            ++iTemp1;
                                            aixTyUR2b[i2D1K++] = x;
                                        }
                                        if(NumDigits[Zelle[Spalt].Kandidaten] == 3) {
                                            ++iTemp1;
                                            aixTyUR2b[i2D1K++] = Spalt;
                                        }
                                        if(NumDigits[Zelle[iSpalt_IX1].Kandidaten] == 3) {
                                            ++iTemp1;
                                            aixTyUR2b[i2D1K++] = iSpalt_IX1;
                                        }
                                        if(NumDigits[Zelle[iSpalt_IX2].Kandidaten] == 3) {
                                            ++iTemp1;
                                            aixTyUR2b[i2D1K++] = iSpalt_IX2;
                                        }
                                        if(NumDigits[Zelle[x].Kandidaten] > 3) {
                                            ++iTemp2;
                                            aixTyUR2c[iMehrK++] = x;
                                        }
                                        if(NumDigits[Zelle[Spalt].Kandidaten] > 3) {
                                            ++iTemp2;
                                            aixTyUR2c[iMehrK++] = Spalt;
                                        }
                                        if(NumDigits[Zelle[iSpalt_IX1].Kandidaten] > 3) {
                                            ++iTemp2;
                                            aixTyUR2c[iMehrK++] = iSpalt_IX1;
                                        }
                                        if(NumDigits[Zelle[iSpalt_IX2].Kandidaten] > 3) {
                                            ++iTemp2;
                                            aixTyUR2c[iMehrK++] = iSpalt_IX2;
                                        }
                                        // This case is two bivalue corners plus two corners with
                                        // three candidates. XOR with the pair mask strips the pair
                                        // from each three-candidate corner. Both pair bits are
                                        // known to be set, so exactly one extra digit is left in
                                        // each.
                                        if(iTemp == 2 && iTemp1 == 2) {
                                            ZL_Temp.Kandidaten = Zelle[aixTyUR2b[0]].Kandidaten ^ iKandi;
                                            ZL_Temp2.Kandidaten = Zelle[aixTyUR2b[1]].Kandidaten ^ iKandi; //3-3
                                            // Example: a corner {1,2,6} with pair 1, 2 leaves mask
                                            // {6}, so Wert becomes 6.
                                            if(NumDigits[ZL_Temp.Kandidaten] == 1)
                                                ZL_Temp.Wert = ZL_Temp.KandidatNr(1);
                                            if(NumDigits[ZL_Temp2.Kandidaten] == 1)
                                                ZL_Temp2.Wert = ZL_Temp2.KandidatNr(1);
                                            // Equal extras give Type 2, because the extra digit
                                            // must sit in one of those two corners. It is removed
                                            // from every cell that fINTERSECTION_ZELLEN_VON
                                            // returns for them. Different extras go to the Type 3
                                            // branch instead.
                                            if(ZL_Temp.Wert == ZL_Temp2.Wert) {
                                                if(iTechnik == (int)LoesTechn.Unique_II || iTechnik > 80) { //TYP-2a
                                                    int[] aDelCells = new int[2];
                                                    aDelCells[0] = aixTyUR2b[0];
                                                    aDelCells[1] = aixTyUR2b[1];
                                                    aTemp1 = fINTERSECTION_ZELLEN_VON(aDelCells);
                                                    mTechnik = (byte)LoesTechn.Unique_II;
                                                    ZM_INDEX = aCoord;
                                                    ZM_INFO = "2" + sCUR;
                                                    iCol = 0;
                                                    // An empty list from fINTERSECTION_ZELLEN_VON leaves
                                                    // iCol at 0, so no hit is reported.
                                                    foreach(int aux in aTemp1)
                                                        iCol += fLOESCHE_KANDIDAT(aux, ZL_Temp.Wert); //Stelle: >= 0
                                                    if(iCol > 0) {
                                                        if(iMaxSchritt > 0) {
                                                            if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                        } else
                                                            return iCol;
                                                    }
                                                }
                                            } else if(iTechnik == (int)LoesTechn.Unique_III || iTechnik > 80) { //TYP-2b
                                                // Type 3 gets both three-candidate corners and their
                                                // two different extras. Step saving for this case is
                                                // left to the helper, which receives iMaxSchritt. A
                                                // positive count therefore only returns here when
                                                // iMaxSchritt is at or below 0.
                                                iCol = fUR_III_ELIMINIEREN(aixTyUR2b[0], aixTyUR2b[1],
                                                        ZL_Temp.Wert, ZL_Temp2.Wert, iKan1, iKan2, aCoord, iMaxSchritt);
                                                if(iCol > 0) {
                                                    if(iMaxSchritt <= 0)
                                                        return iCol;
                                                }
                                            }
                                            // Type 4 is tried on the same two corners whether or
                                            // not Type 2 or Type 3 matched, with the same return
                                            // rule as Type 3.
                                            if(iTechnik == (int)LoesTechn.Unique_IV || iTechnik > 80) { //TYP-2c
                                                iCol = fUR_IV_ELIMINIEREN(aixTyUR2b[0], aixTyUR2b[1],
                                                        iKan1, iKan2, aCoord, iMaxSchritt);
                                                if(iCol > 0) {
                                                    if(iMaxSchritt <= 0)
                                                        return iCol;
                                                }
                                            }
                                        }
                                        // With exactly two bivalue corners, Unique_VI needs them
                                        // on a diagonal. Adjacent ones share a row or column and
                                        // fail the test below.
                                        if(iTemp == 2) { //TYP-2d
                                            if(iTechnik == (int)LoesTechn.Unique_VI || iTechnik > 80) {
                                                if(mTabsZeile[aixTyUR2a[0]] != mTabsZeile[aixTyUR2a[1]] &&
                                                    mTabsSpalt[aixTyUR2a[0]] != mTabsSpalt[aixTyUR2a[1]]) {
                                                    mTechnik = (byte)LoesTechn.Unique_VI;
                                                    ZM_INDEX = aCoord;
                                                    ZM_INFO = "2" + sCUR;
                                                    iCol = 0;
                                                    // For iKan1, both bivalue corners must give 2 from
                                                    // both fKANDI_ANZ_AUS_SPALTE and
                                                    // fKANDI_ANZ_AUS_ZEILE. iKan2 is tried only when
                                                    // iKan1 fails, so at most one digit is removed per
                                                    // rectangle here.
                                                    if(fKANDI_ANZ_AUS_SPALTE(aixTyUR2a[0], iKan1) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(aixTyUR2a[0], iKan1) == 2 &&
                                                        fKANDI_ANZ_AUS_SPALTE(aixTyUR2a[1], iKan1) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(aixTyUR2a[1], iKan1) == 2) {
                                                        // The two corners that are not bivalue lose the
                                                        // digit. i1DA is reused as the slot index after its
                                                        // counting role has ended.
                                                        for(i1DA = 0; i1DA < 4; i1DA++) {
                                                            if(aCoord[i1DA] != aixTyUR2a[0] &&
                                                                aCoord[i1DA] != aixTyUR2a[1]) {
                                                                iCol += fLOESCHE_KANDIDAT(aCoord[i1DA], iKan1);
                                                            }
                                                        }
                                                    } else if(fKANDI_ANZ_AUS_SPALTE(aixTyUR2a[0], iKan2) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(aixTyUR2a[0], iKan2) == 2 &&
                                                        fKANDI_ANZ_AUS_SPALTE(aixTyUR2a[1], iKan2) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(aixTyUR2a[1], iKan2) == 2) {
                                                        for(i1DA = 0; i1DA < 4; i1DA++) {
                                                            if(aCoord[i1DA] != aixTyUR2a[0] &&
                                                                aCoord[i1DA] != aixTyUR2a[1]) {
                                                                iCol += fLOESCHE_KANDIDAT(aCoord[i1DA], iKan2);
                                                            }
                                                        }
                                                    }
                                                    // iCol stays 0 when neither digit passed, so this
                                                    // rectangle gives no Unique_VI hit.
                                                    if(iCol > 0) {
                                                        if(iMaxSchritt > 0) {
                                                            if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                        } else
                                                            return iCol;
                                                    }
                                                }
                                            }
                                        }
                                        // This case is one bivalue corner plus three corners with
                                        // three candidates. AND keeps only the digits shared by
                                        // all three, and the XOR strips the pair. A single
                                        // remaining digit therefore means all three share the same
                                        // extra digit.
                                        if(iTemp == 1 && iTemp1 == 3) { //TYP-2e
                                            if(iTechnik == (int)LoesTechn.Unique_Q || iTechnik > 80) {
                                                ZL_Temp.Kandidaten = Zelle[aixTyUR2b[0]].Kandidaten & Zelle[aixTyUR2b[1]].Kandidaten
                                                    & Zelle[aixTyUR2b[2]].Kandidaten;
                                                ZL_Temp.Kandidaten ^= iKandi;
                                                // Example: corners {1,2,5}, {1,2,5} and {1,2,5} with
                                                // pair 1, 2 give AND {1,2,5}; the XOR leaves {5}, so
                                                // 5 is the common extra.
                                                if(NumDigits[ZL_Temp.Kandidaten] == 1 && ZL_Temp.KandidatNr(1) != iKan1
                                                    && ZL_Temp.KandidatNr(1) != iKan2)
                                                {
                                                    int[] aDelCells = new int[3];
                                                    aDelCells[0] = aixTyUR2b[0];
                                                    aDelCells[1] = aixTyUR2b[1];
                                                    aDelCells[2] = aixTyUR2b[2];
                                                    aTemp1 = fINTERSECTION_ZELLEN_VON(aDelCells);
                                                    // The common extra is removed from every cell
                                                    // fINTERSECTION_ZELLEN_VON returns for the three
                                                    // corners. An empty list skips even the tag setting.
                                                    if(aTemp1.Length > 0) {
                                                        mTechnik = (byte)LoesTechn.Unique_Q;
                                                        ZM_INDEX = aCoord;
                                                        ZM_INFO = "1" + sCUR;
                                                        iCol = 0;
                                                        foreach(int aix3 in aTemp1)
                                                            iCol += fLOESCHE_KANDIDAT(aix3, ZL_Temp.KandidatNr(1));
                                                        if(iCol > 0) {
                                                            if(iMaxSchritt > 0) {
                                                                if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                            } else
                                                                return iCol;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // This case is two bivalue corners, one with three
                                        // candidates and one with more. Type 4 runs on those two
                                        // non-bivalue corners first, then Type 3.
                                        if(iTemp == 2 && iTemp1 == 1 && iTemp2 == 1) {
                                            if(iTechnik == (int)LoesTechn.Unique_IV || iTechnik > 80) { //TYP-2c
                                                iCol = fUR_IV_ELIMINIEREN(aixTyUR2b[0], aixTyUR2c[0],
                                                    iKan1, iKan2, aCoord, iMaxSchritt);
                                                if(iCol > 0) {
                                                    if(iMaxSchritt <= 0)
                                                        return iCol;
                                                }
                                            }
                                            if(iTechnik == (int)LoesTechn.Unique_III || iTechnik > 80) { //TYP-2b
                                                // OR of the two corners minus the pair collects
                                                // their extras together. Type 3 runs only when
                                                // exactly two extras remain, and those two are
                                                // passed to the helper. Example: {1,2,4} and
                                                // {1,2,4,7} with pair 1, 2 give {4,7}.
                                                ZL_Temp3.Kandidaten = Zelle[aixTyUR2b[0]].Kandidaten |
                                                    Zelle[aixTyUR2c[0]].Kandidaten;
                                                ZL_Temp3.Kandidaten ^= iKandi;
                                                if(NumDigits[ZL_Temp3.Kandidaten] == 2) {
                                                    iCol = fUR_III_ELIMINIEREN(aixTyUR2b[0], aixTyUR2c[0],
                                                        ZL_Temp3.KandidatNr(1), ZL_Temp3.KandidatNr(2), iKan1, iKan2, aCoord, iMaxSchritt);
                                                    if(iCol > 0) {
                                                        if(iMaxSchritt <= 0)
                                                            return iCol;
                                                    }
                                                }
                                            }
                                        }
                                        // This case is two bivalue corners plus two corners with
                                        // more than three candidates. It runs the same Type 4 then
                                        // Type 3 order, now on both many-candidate corners.
                                        if(iTemp == 2 && iTemp2 == 2) {
                                            if(iTechnik == (int)LoesTechn.Unique_IV || iTechnik > 80) { //TYP-2c
                                                iCol = fUR_IV_ELIMINIEREN(aixTyUR2c[0], aixTyUR2c[1],
                                                    iKan1, iKan2, aCoord, iMaxSchritt);
                                                if(iCol > 0) {
                                                    if(iMaxSchritt <= 0)
                                                        return iCol;
                                                }
                                            }
                                            if(iTechnik == (int)LoesTechn.Unique_III || iTechnik > 80) { //TYP-2b
                                                ZL_Temp3.Kandidaten = Zelle[aixTyUR2c[0]].Kandidaten |
                                                    Zelle[aixTyUR2c[1]].Kandidaten;
                                                ZL_Temp3.Kandidaten ^= iKandi;
                                                // As above, only exactly two combined extras reach
                                                // Type 3. For example, {1,2,4,7} and {1,2,4,8} give
                                                // {4,7,8} and are skipped.
                                                if(NumDigits[ZL_Temp3.Kandidaten] == 2) {
                                                    iCol = fUR_III_ELIMINIEREN(aixTyUR2c[0], aixTyUR2c[1],
                                                        ZL_Temp3.KandidatNr(1), ZL_Temp3.KandidatNr(2), iKan1, iKan2, aCoord, iMaxSchritt);
                                                    if(iCol > 0) {
                                                        if(iMaxSchritt <= 0)
                                                            return iCol;
                                                    }
                                                }
                                            }
                                        }
                                        // Unique_VII covers further patterns for two bivalue
                                        // corners (tags "5D", "5", "6D", "6") and for one bivalue
                                        // corner (tags "3D", "1", "2", "3", "4", "7"). Each tag is
                                        // appended after ZM_INFO's count digit and sCUR.
                                        if(iTechnik == (int)LoesTechn.Unique_VII || iTechnik > 80) {
                                            // Each bivalue corner is tried in turn as the anchor
                                            // aCoord[iTemp1]. Because it holds only the pair, its
                                            // two candidates are iKan1 and iKan2.
                                            if(iTemp == 2) {
                                                iCoord3 = -1;
                                                iCoord1 = 0;
                                                iCoord2 = 0;
                                                iTemp3 = -1;
                                                for(iTemp1 = 0; iTemp1 < 4; iTemp1++) {
                                                    if(NumDigits[Zelle[aCoord[iTemp1]].Kandidaten] == 2) {
                                                        // iCoord3 is the anchor's diagonal: x pairs with
                                                        // Spalt, and iSpalt_IX1 with iSpalt_IX2. If the
                                                        // other bivalue corner is that diagonal, iCoord3 is
                                                        // bivalue; if it is adjacent, iCoord3 has extras.
                                                        if(aCoord[iTemp1] == x) iCoord3 = Spalt;
                                                        else if(aCoord[iTemp1] == Spalt) iCoord3 = x;
                                                        else if(aCoord[iTemp1] == iSpalt_IX1) iCoord3 = iSpalt_IX2;
                                                        else if(aCoord[iTemp1] == iSpalt_IX2) iCoord3 = iSpalt_IX1;
                                                        // iTemp3 is the first corner other than the anchor
                                                        // that has extras and is not the diagonal. With the
                                                        // second bivalue corner adjacent, it is the
                                                        // remaining non-bivalue corner. With the second
                                                        // bivalue corner diagonal, it is the first of the
                                                        // two non-bivalue corners in aCoord order.
                                                        for(k = 0; k < 4; k++) {
                                                            if(iTemp1 != k &&
                                                                NumDigits[Zelle[aCoord[k]].Kandidaten] > 2
                                                                && aCoord[k] != iCoord3) {
                                                                iTemp3 = aCoord[k];
                                                                break;
                                                            }
                                                        }
                                                        // Both orders of the anchor's pair are tried. Round
                                                        // 1 sets iCoord1 to the first candidate and iCoord2
                                                        // to the second; round 2 swaps them.
                                                        for(i1DA = 1; i1DA <= 2; i1DA++) {
                                                            iCoord1 = Zelle[aCoord[iTemp1]].KandidatNr(i1DA);
                                                            iCoord2 = 0;
                                                            if(i1DA == 1)
                                                                iCoord2 = Zelle[aCoord[iTemp1]].KandidatNr(2);
                                                            else
                                                                iCoord2 = Zelle[aCoord[iTemp1]].KandidatNr(1);
                                                            // The first form needs both anchor digits to give
                                                            // row count 2, iCoord3 to give column count 2 for
                                                            // iCoord2, and iTemp3 to give column count 2 for
                                                            // iCoord1. The second form is the same test with
                                                            // rows and columns exchanged.
                                                            if((fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iCoord1) == 2 &&
                                                                fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iCoord2) == 2 &&
                                                                fKANDI_ANZ_AUS_SPALTE(iCoord3, iCoord2) == 2 &&
                                                                fKANDI_ANZ_AUS_SPALTE(iTemp3, iCoord1) == 2) ||
                                                                (fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iCoord1) == 2 &&
                                                                fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iCoord2) == 2 &&
                                                                fKANDI_ANZ_AUS_ZEILE(iCoord3, iCoord2) == 2 &&
                                                                fKANDI_ANZ_AUS_ZEILE(iTemp3, iCoord1) == 2)) {
                                                                // iCoord3 must have the lower index of the two
                                                                // targets. Both targets must have extras and still
                                                                // hold the digit to be removed: iCoord2 from the
                                                                // diagonal, iCoord1 from iTemp3.
                                                                if(iCoord3 < iTemp3 && NumDigits[Zelle[iCoord3].Kandidaten] > 2
                                                                    && Zelle[iCoord3].fIstKandidatInZelle(iCoord2)
                                                                    && NumDigits[Zelle[iTemp3].Kandidaten] > 2
                                                                    && Zelle[iTemp3].fIstKandidatInZelle(iCoord1)) {
                                                                    mTechnik = (byte)LoesTechn.Unique_VII;
                                                                    ZM_INDEX = aCoord;
                                                                    ZM_INFO = "2" + sCUR;
                                                                    // Tag "5D" marks this two-cell removal; "5" below
                                                                    // marks the single-cell form.
                                                                    ZM_INFO += "5D";
                                                                    iCol = 0;
                                                                    iCol += fLOESCHE_KANDIDAT(iCoord3, iCoord2); //Stelle: >= 0
                                                                    iCol += fLOESCHE_KANDIDAT(iTemp3, iCoord1);
                                                                    if(iCol > 0) {
                                                                        if(iMaxSchritt > 0) {
                                                                            if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                        } else
                                                                            return iCol;
                                                                    }
                                                                }
                                                            } else if(fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iCoord1) == 2 &&
                                                                fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iCoord1) == 2 &&
                                                                fKANDI_ANZ_AUS_ZEILE(iCoord3, iCoord1) > 2 &&
                                                                fKANDI_ANZ_AUS_SPALTE(iCoord3, iCoord1) > 2 &&
                                                                NumDigits[Zelle[iCoord3].Kandidaten] > 2 &&
                                                                Zelle[iCoord3].fIstKandidatLoeschbar(iCoord2)) {
                                                                // Reached when iCoord1 gives 2 in both the anchor's
                                                                // row and column, more than 2 in both of the
                                                                // diagonal's, and fIstKandidatLoeschbar accepts
                                                                // iCoord2 at the diagonal. Only the diagonal loses
                                                                // iCoord2.
                                                                mTechnik = (byte)LoesTechn.Unique_VII;
                                                                ZM_INDEX = aCoord;
                                                                ZM_INFO = "2" + sCUR;
                                                                ZM_INFO += "5";
                                                                iCol = 0;
                                                                iCol += fLOESCHE_KANDIDAT(iCoord3, iCoord2);
                                                                if(iCol > 0) {
                                                                    if(iMaxSchritt > 0) {
                                                                        if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                    } else
                                                                        return iCol;
                                                                }
                                                            }
                                                            // The 6D tests need the diagonal to be bivalue too.
                                                            // For iKan1, one diagonal corner must give row and
                                                            // column count 2 while the other fails at least one
                                                            // of them. Then both corners with extras lose iKan1.
                                                            if(NumDigits[Zelle[iCoord3].Kandidaten] == 2) {
                                                                iCol = 0;
                                                                if((fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iKan1) == 2 &&
                                                                    fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iKan1) == 2 &&
                                                                    (fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan1) != 2 ||
                                                                    fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan1) != 2)) ||
                                                                    (fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan1) == 2 &&
                                                                    fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan1) == 2 &&
                                                                    (fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iKan1) != 2 ||
                                                                    fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iKan1) != 2))) {
                                                                    mTechnik = (byte)LoesTechn.Unique_VII;
                                                                    ZM_INDEX = aCoord;
                                                                    ZM_INFO = "2" + sCUR;
                                                                    ZM_INFO += "6D";
                                                                    iCol = 0;
                                                                    for(iTemp2 = 0; iTemp2 < 4; iTemp2++)
                                                                        if(NumDigits[Zelle[aCoord[iTemp2]].Kandidaten] > 2)
                                                                            iCol += fLOESCHE_KANDIDAT(aCoord[iTemp2], iKan1);
                                                                }
                                                                // iCol is 0 unless the block above removed something.
                                                                if(iCol > 0) {
                                                                    if(iMaxSchritt > 0) {
                                                                        if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                    } else
                                                                        return iCol;
                                                                }
                                                                // The same test repeats for iKan2 with iCol reset to
                                                                // 0, so a count from the iKan1 part cannot carry
                                                                // into it.
                                                                iCol = 0;
                                                                if((fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iKan2) == 2 &&
                                                                    fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iKan2) == 2 &&
                                                                    (fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan2) != 2 ||
                                                                    fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan2) != 2)) ||
                                                                    (fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan2) == 2 &&
                                                                    fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan2) == 2 &&
                                                                    (fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iKan2) != 2 ||
                                                                    fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iKan2) != 2))) {
                                                                    mTechnik = (byte)LoesTechn.Unique_VII;
                                                                    ZM_INDEX = aCoord;
                                                                    ZM_INFO = "2" + sCUR;
                                                                    ZM_INFO += "6D";
                                                                    iCol = 0;
                                                                    for(iTemp2 = 0; iTemp2 < 4; iTemp2++)
                                                                        if(NumDigits[Zelle[aCoord[iTemp2]].Kandidaten] > 2)
                                                                            iCol += fLOESCHE_KANDIDAT(aCoord[iTemp2], iKan2);
                                                                }
                                                                if(iCol > 0) {
                                                                    if(iMaxSchritt > 0) {
                                                                        if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                    } else
                                                                        return iCol;
                                                                }
                                                            }
                                                            // Still with a bivalue diagonal, tag "6" looks at
                                                            // iCoord1 alone. It needs row count 2 at the anchor,
                                                            // more than 2 in the diagonal's row, and more than 2
                                                            // in the anchor's column.
                                                            if(NumDigits[Zelle[iCoord3].Kandidaten] == 2) {
                                                                if(fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iCoord1) == 2 &&
                                                                    fKANDI_ANZ_AUS_ZEILE(iCoord3, iCoord1) > 2 &&
                                                                    fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iCoord1) > 2) {
                                                                    mTechnik = (byte)LoesTechn.Unique_VII;
                                                                    ZM_INDEX = aCoord;
                                                                    ZM_INFO = "2" + sCUR;
                                                                    ZM_INFO += "6";
                                                                    iCol = 0;
                                                                    // Only the corner with extras in the anchor's column
                                                                    // loses iCoord1. The anchor has two candidates and
                                                                    // so fails the more-than-two test.
                                                                    for(iTemp2 = 0; iTemp2 < 4; iTemp2++)
                                                                        if(NumDigits[Zelle[aCoord[iTemp2]].Kandidaten] > 2
                                                                            && mTabsSpalt[aCoord[iTemp2]] == mTabsSpalt[aCoord[iTemp1]])
                                                                            iCol += fLOESCHE_KANDIDAT(aCoord[iTemp2], iCoord1); //Stelle: >= 0
                                                                    if(iCol > 0) {
                                                                        if(iMaxSchritt > 0) {
                                                                            if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                        } else
                                                                            return iCol;
                                                                    }
                                                                }
                                                                // Mirror of the previous test with rows and columns
                                                                // exchanged: the corner with extras in the anchor's
                                                                // row loses iCoord1.
                                                                if(fKANDI_ANZ_AUS_SPALTE(aCoord[iTemp1], iCoord1) == 2 &&
                                                                    fKANDI_ANZ_AUS_SPALTE(iCoord3, iCoord1) > 2 &&
                                                                    fKANDI_ANZ_AUS_ZEILE(aCoord[iTemp1], iCoord1) > 2) {
                                                                    mTechnik = (byte)LoesTechn.Unique_VII;
                                                                    ZM_INDEX = aCoord;
                                                                    ZM_INFO = "2" + sCUR;
                                                                    ZM_INFO += "6";
                                                                    iCol = 0;
                                                                    for(iTemp2 = 0; iTemp2 < 4; iTemp2++)
                                                                        if(NumDigits[Zelle[aCoord[iTemp2]].Kandidaten] > 2
                                                                            && mTabsZeile[aCoord[iTemp2]] == mTabsZeile[aCoord[iTemp1]])
                                                                            iCol += fLOESCHE_KANDIDAT(aCoord[iTemp2], iCoord1); //Stelle: >= 0
                                                                    if(iCol > 0) {
                                                                        if(iMaxSchritt > 0) {
                                                                            if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                        } else
                                                                            return iCol;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // With one bivalue corner, it is swapped into
                                            // aCoord[0] and its diagonal becomes iCoord3. iTemp is
                                            // reused as the swap slot after its count was last
                                            // read.
                                            if(iTemp == 1) { //TYP-2f
                                                iCoord3 = -1;
                                                for(iTemp1 = 0; iTemp1 < 4; iTemp1++) {
                                                    if(NumDigits[Zelle[aCoord[iTemp1]].Kandidaten] == 2) {
                                                        // The swap changes the slot order for every test in
                                                        // this branch, so aCoord[0] is always the bivalue
                                                        // anchor here.
                                                        iTemp = aCoord[0];
                                                        aCoord[0] = aCoord[iTemp1];
                                                        aCoord[iTemp1] = iTemp;
                                                        if(aCoord[0] == x) iCoord3 = Spalt;
                                                        else if(aCoord[0] == Spalt) iCoord3 = x;
                                                        else if(aCoord[0] == iSpalt_IX1) iCoord3 = iSpalt_IX2;
                                                        else if(aCoord[0] == iSpalt_IX2) iCoord3 = iSpalt_IX1;
                                                        break;
                                                    }
                                                }
                                                // OR of the other three corners minus the pair
                                                // collects all their extras. At least two distinct
                                                // extras and a diagonal with extras are required
                                                // before any test below runs.
                                                ZL_Temp.Kandidaten = Zelle[aCoord[1]].Kandidaten |
                                                    Zelle[aCoord[2]].Kandidaten | Zelle[aCoord[3]].Kandidaten;
                                                ZL_Temp.Kandidaten ^= iKandi;
                                                if(NumDigits[ZL_Temp.Kandidaten] >= 2
                                                    && NumDigits[Zelle[iCoord3].Kandidaten] > 2) {
                                                    bNachKanten = false;
                                                    // Round 0 uses iKan1 as iPosKand1 and iKan2 as
                                                    // iPosKand2; round 1 swaps them, so each digit is
                                                    // tried as the one removed.
                                                    for(iRunde = 0; iRunde < 2; iRunde++) {
                                                        mTechnik = (byte)LoesTechn.Unique_VII;
                                                        ZM_INDEX = aCoord;
                                                        ZM_INFO = "1" + sCUR;
                                                        ZM_INFO += "3D";
                                                        iCol = 0;
                                                        if(iRunde == 0) {
                                                            iPosKand1 = iKan1;
                                                            iPosKand2 = iKan2;
                                                        } else {
                                                            iPosKand2 = iKan1;
                                                            iPosKand1 = iKan2;
                                                        }
                                                        // Tag 3D needs iPosKand1 to give row and column
                                                        // count 2 at the anchor, and iPosKand2 to give both
                                                        // counts 2 at the diagonal. Then the corners sharing
                                                        // the anchor's row or column lose iPosKand1.
                                                        if(fKANDI_ANZ_AUS_ZEILE(aCoord[0], iPosKand1) == 2
                                                            && fKANDI_ANZ_AUS_ZEILE(iCoord3, iPosKand2) == 2
                                                            && fKANDI_ANZ_AUS_SPALTE(aCoord[0], iPosKand1) == 2
                                                            && fKANDI_ANZ_AUS_SPALTE(iCoord3, iPosKand2) == 2) {
                                                            // The row-or-column test picks the two adjacent
                                                            // corners and never the diagonal, which shares
                                                            // neither. bNachKanten is set even when the removals
                                                            // find nothing, and that alone ends the round loop
                                                            // and skips the tag 3 and 4 block.
                                                            for(iTemp = 1; iTemp < 4; iTemp++)
                                                                if(mTabsSpalt[aCoord[iTemp]] == mTabsSpalt[aCoord[0]] ||
                                                                    mTabsZeile[aCoord[iTemp]] == mTabsZeile[aCoord[0]]) {
                                                                    bNachKanten = true;
                                                                    iCol += fLOESCHE_KANDIDAT(aCoord[iTemp], iPosKand1);
                                                                }
                                                            if(iCol > 0) {
                                                                if(iMaxSchritt > 0) {
                                                                    if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                } else
                                                                    return iCol;
                                                            }
                                                        }
                                                        if(bNachKanten == true)
                                                            break;
                                                    }
                                                    // Tag 1: if the diagonal gives column and row count
                                                    // 2 for one pair digit, it loses the other pair
                                                    // digit. iKan1 is checked first, so at most one
                                                    // digit goes here.
                                                    mTechnik = (byte)LoesTechn.Unique_VII;
                                                    ZM_INDEX = aCoord;
                                                    ZM_INFO = "1" + sCUR;
                                                    ZM_INFO += "1";
                                                    iCol = 0;
                                                    if(fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan1) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan1) == 2) {
                                                        iCol += fLOESCHE_KANDIDAT(iCoord3, iKan2);
                                                    } else if(fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan2) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan2) == 2)
                                                        iCol += fLOESCHE_KANDIDAT(iCoord3, iKan1);
                                                    if(iCol > 0) {
                                                        if(iMaxSchritt > 0) {
                                                            if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                        } else
                                                            return iCol;
                                                    }
                                                    // Tag 2: the diagonal gives column count 2 for one
                                                    // pair digit and row count 2 for the other. Every
                                                    // digit from 1 to gridSize other than the pair is
                                                    // then removed from it.
                                                    if((fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan1) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan2) == 2) ||
                                                        (fKANDI_ANZ_AUS_SPALTE(iCoord3, iKan2) == 2 &&
                                                        fKANDI_ANZ_AUS_ZEILE(iCoord3, iKan1) == 2)) {
                                                        mTechnik = (byte)LoesTechn.Unique_VII;
                                                        ZM_INDEX = aCoord;
                                                        ZM_INFO = "1" + sCUR;
                                                        ZM_INFO += "2";
                                                        iCol = 0;
                                                        // iPosKand1 is reused as the digit counter from 1 to
                                                        // gridSize. Every later round sets it again before
                                                        // reading it.
                                                        for(iPosKand1 = 1; iPosKand1 <= gridSize; iPosKand1++)
                                                            if(iPosKand1 != iKan1 && iPosKand1 != iKan2)
                                                                iCol += fLOESCHE_KANDIDAT(iCoord3, iPosKand1);
                                                        if(iCol > 0) {
                                                            if(iMaxSchritt > 0) {
                                                                if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                            } else
                                                                return iCol;
                                                        }
                                                    }
                                                    // Tags 3 and 4 run only when the 3D test did not
                                                    // match, again once per digit order.
                                                    if(bNachKanten == false) {
                                                        for(iRunde = 0; iRunde < 2; iRunde++) {
                                                            mTechnik = (byte)LoesTechn.Unique_VII;
                                                            ZM_INDEX = aCoord;
                                                            ZM_INFO = "1" + sCUR;
                                                            ZM_INFO += "3";
                                                            iCol = 0;
                                                            if(iRunde == 0) {
                                                                iPosKand1 = iKan1;
                                                                iPosKand2 = iKan2;
                                                            } else {
                                                                iPosKand2 = iKan1;
                                                                iPosKand1 = iKan2;
                                                            }
                                                            // Tag 3, row form: the anchor gives row count 2 for
                                                            // iPosKand1 and the diagonal gives column count 2
                                                            // for iPosKand2. The corner in the diagonal's row
                                                            // and the anchor's column then loses iPosKand1.
                                                            if(fKANDI_ANZ_AUS_ZEILE(aCoord[0], iPosKand1) == 2 &&
                                                                fKANDI_ANZ_AUS_SPALTE(iCoord3, iPosKand2) == 2) {
                                                                for(iTemp = 1;
                                                                    iTemp < 4; iTemp++) {
                                                                    // Exactly one corner sits in that row and column, so
                                                                    // the break only ends the scan early.
                                                                    if(mTabsZeile[aCoord[iTemp]] == mTabsZeile[iCoord3] &&
                                                                        mTabsSpalt[aCoord[iTemp]] == mTabsSpalt[aCoord[0]]) {
                                                                        iCol += fLOESCHE_KANDIDAT(aCoord[iTemp], iPosKand1);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if(iCol > 0) {
                                                                if(iMaxSchritt > 0) {
                                                                    if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                } else
                                                                    return iCol;
                                                            }
                                                            ZM_INDEX = aCoord;
                                                            ZM_INFO = "1" + sCUR;
                                                            ZM_INFO += "3";
                                                            iCol = 0;
                                                            // Column form of tag 3: the corner in the diagonal's
                                                            // column and the anchor's row loses iPosKand1.
                                                            // mTechnik still holds the Unique_VII value set at
                                                            // the start of the round.
                                                            if(fKANDI_ANZ_AUS_SPALTE(aCoord[0], iPosKand1) == 2 &&
                                                                fKANDI_ANZ_AUS_ZEILE(iCoord3, iPosKand2) == 2) {
                                                                for(iTemp = 1; iTemp < 4; iTemp++) {
                                                                    if(mTabsSpalt[aCoord[iTemp]] == mTabsSpalt[iCoord3] &&
                                                                        mTabsZeile[aCoord[iTemp]] == mTabsZeile[aCoord[0]]) {
                                                                        iCol += fLOESCHE_KANDIDAT(aCoord[iTemp], iPosKand1);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if(iCol > 0) {
                                                                if(iMaxSchritt > 0) {
                                                                    if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                } else
                                                                    return iCol;
                                                            }
                                                            mTechnik = (byte)LoesTechn.Unique_VII;
                                                            ZM_INDEX = aCoord;
                                                            ZM_INFO = "1" + sCUR;
                                                            ZM_INFO += "4";
                                                            iCol = 0;
                                                            // Tag 4: iPosKand1 gives row count 2 at the anchor
                                                            // and iPosKand2 gives row count 2 at the diagonal.
                                                            // The one other corner in the anchor's column loses
                                                            // iPosKand1.
                                                            if(fKANDI_ANZ_AUS_ZEILE(aCoord[0], iPosKand1) == 2 &&
                                                                fKANDI_ANZ_AUS_ZEILE(iCoord3, iPosKand2) == 2) {
                                                                for(iTemp = 1;iTemp < 4;iTemp++) {
                                                                    if(mTabsSpalt[aCoord[iTemp]] == mTabsSpalt[aCoord[0]]) {
                                                                        iCol += fLOESCHE_KANDIDAT(aCoord[iTemp], iPosKand1);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if(iCol > 0) {
                                                                if(iMaxSchritt > 0) {
                                                                    if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                } else
                                                                    return iCol;
                                                            }
                                                            ZM_INDEX = aCoord;
                                                            ZM_INFO = "1" + sCUR;
                                                            ZM_INFO += "4";
                                                            iCol = 0;
                                                            // Column form of tag 4: the one other corner in the
                                                            // anchor's row loses iPosKand1.
                                                            if(fKANDI_ANZ_AUS_SPALTE(aCoord[0], iPosKand1) == 2 &&
                                                                fKANDI_ANZ_AUS_SPALTE(iCoord3, iPosKand2) == 2) {
                                                                for(iTemp = 1;iTemp < 4;iTemp++) {
                                                                    if(mTabsZeile[aCoord[iTemp]] == mTabsZeile[aCoord[0]]) {
                                                                        iCol += fLOESCHE_KANDIDAT(aCoord[iTemp], iPosKand1);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if(iCol > 0) {
                                                                if(iMaxSchritt > 0) {
                                                                    if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                                } else
                                                                    return iCol;
                                                            }
                                                        }
                                                    }
                                                    // Tag 7 runs for every one-bivalue rectangle that
                                                    // reaches this point, whatever bNachKanten holds,
                                                    // trying each digit order.
                                                    for(iRunde = 0; iRunde < 2; iRunde++) {
                                                        mTechnik = (byte)LoesTechn.Unique_VII;
                                                        ZM_INDEX = aCoord;
                                                        ZM_INFO = "1" + sCUR;
                                                        ZM_INFO += "7";
                                                        iCol = 0;
                                                        if(iRunde == 0) {
                                                            iPosKand1 = iKan1;
                                                            iPosKand2 = iKan2;
                                                        } else {
                                                            iPosKand2 = iKan1;
                                                            iPosKand1 = iKan2;
                                                        }
                                                        // If iPosKand1 gives row count 2 at both the anchor
                                                        // and the diagonal, but not column count 2 at the
                                                        // diagonal, the diagonal loses iPosKand2. The else
                                                        // branch is the same test with rows and columns
                                                        // exchanged, so each round removes at most once.
                                                        if(fKANDI_ANZ_AUS_ZEILE(aCoord[0], iPosKand1) == 2 &&
                                                            fKANDI_ANZ_AUS_ZEILE(iCoord3, iPosKand1) == 2 &&
                                                            fKANDI_ANZ_AUS_SPALTE(iCoord3, iPosKand1) != 2) {
                                                            iCol += fLOESCHE_KANDIDAT(iCoord3, iPosKand2);
                                                        } else if(fKANDI_ANZ_AUS_SPALTE(aCoord[0], iPosKand1) == 2 &&
                                                            fKANDI_ANZ_AUS_SPALTE(iCoord3, iPosKand1) == 2 &&
                                                            fKANDI_ANZ_AUS_ZEILE(iCoord3, iPosKand1) != 2) {
                                                            iCol += fLOESCHE_KANDIDAT(iCoord3, iPosKand2);
                                                        }
                                                        if(iCol > 0) {
                                                            if(iMaxSchritt > 0) {
                                                                if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iCol;
                                                            } else
                                                                return iCol;
                                                        }
                                                    }
                                                }
                                            }
                                        } //if UR1 UR2
                                    } //Zeilen-oder-Spalten-Bedingung
                            } //Spalt In ALL_IX_AUS_ZEILE(i * gridSize
                        } //i-For
                    } //x-For
                } //if Anz of Digs = 2
            } //j-For

            // Reached when no test ended the search. Either no rectangle gave a hit, or
            // iMaxSchritt was positive and no CCCs_SCHRITT_SPEICHERN call returned true.
            return 0;
        }
    }
}

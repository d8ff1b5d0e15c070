/*
 * Finds candidate eliminations for one Sudoku digit by building chains of cells and marking them
 * with colours. fCOLORING_CHAIN_SUCHEN builds a chain depth-first in the shared array iForcAInd
 * and colours each cell in FCfarbe by its depth. It tests each chain for a closed loop
 * (UniqueLoop) and for single-chain or remote-pair eliminations, and it clears slots again as it
 * backtracks. X_COLORS seeds from cells coloured 8, lets fX_COLORS_MARKIEREN spread colours 5 and
 * 13, and then runs three elimination tests. FRANKEN_MUTANT_FISH tries fixed house-type patterns
 * for each digit. The chain and colour searches set mTechnik and record cells in ZM_INDEX or
 * through ZM_ERGAENZEN, then either return at the first removal (iMaxSchritt 0) or store the step
 * with CCCs_SCHRITT_SPEICHERN and continue while that returns false.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZendaRix;

namespace MitaRex
{
    public partial class SudokuBoard
    {
        /// <summary>
        /// Depth-first search for digit iNr. iStartIndex is added to the chain at slot iAnzChain +
        /// 1 of iForcAInd, and the chain so far is tested for loop and colour eliminations. Each
        /// neighbour from iPaarIndex that shares a column, row or block is then tried recursively.
        /// iSollAnzahl filters which chain lengths are accepted: 0 means any, and 1 switches to
        /// remote-pair-only mode. Returns the number of removed candidates summed over the
        /// recursion; with iMaxSchritt 0 the first success unwinds the whole search.
        /// </summary>
        private int fCOLORING_CHAIN_SUCHEN(int iNr, int iStartIndex, int[] iPaarIndex, int iAnzChain, int iSollAnzahl, int iMaxSchritt)
        {
            // Collects removals from this level and from all recursive calls below it.
            int iRemove = 0;
            int x, xx;
            int zz = 0;
            // hole Farbwert
            if ((Zelle[iStartIndex].FCfarbe == 0) && ((iAnzChain + 1) < cellCount))
            {
                // für Weak-Link wechsel denselben Farbwert
                byte fNeuW = FarbWert[Math.Abs(iAnzChain % 2)];
                // The guard above only admits an uncoloured cell, so a cell already on the chain
                // is not entered again, and it stops once the next slot would reach cellCount. The
                // colour is chosen before the increment, so colours alternate with depth. Math.Abs
                // matters only for a negative iAnzChain, because in C# -1 % 2 is -1.
                iAnzChain = iAnzChain + 1;
                // setze Zelle zurück, falls Farbe vorhanden
                if (iForcAInd[iAnzChain] != -1)
                {
                    // A slot left over from an earlier, abandoned branch still names a coloured
                    // cell. Clearing it first stops that stale colour from blocking later
                    // searches.
                    Zelle[iForcAInd[iAnzChain]].FCfarbe = 0;
                    iForcAInd[iAnzChain] = -1;
                }
                // färbe Zelle mit Kandidat iNr und Farbe Gruen
                Zelle[iStartIndex].FCfarbe = fNeuW;
                // From here on, iForcAInd[0..iAnzChain] is the current chain, with the start cell
                // first.
                iForcAInd[iAnzChain] = iStartIndex;
                // und setze die Technik
                // 1. Technik 3D Medusa
                if (MitLoesung && iAnzChain > 3 && (iAnzChain % 2 == 0))
                {
                    // The loop check runs only with MitLoesung, at least five cells and an odd
                    // cell count (even iAnzChain), and only when iSollAnzahl asks for it (2) or
                    // for any technique (0).
                    if ((iSollAnzahl == 2) || (iSollAnzahl == 0))
                    {
                        // The chain start must be a bivalue cell. Its two-candidate mask Kanl is
                        // the pair the loop is built on.
                        if (Zelle[iForcAInd[0]].KandidatAnzahl == 2)
                        {
                            // zM and zS hold the first and second chain cells that carry extra
                            // candidates besides Kanl. a1, a2 and a3 are used as sets of row,
                            // column and block numbers.
                            ClsSudZelle zM = new ClsSudZelle();
                            ClsSudZelle zS = new ClsSudZelle();
                            ClsSudZelle a1 = new ClsSudZelle();
                            ClsSudZelle a2 = new ClsSudZelle();
                            ClsSudZelle a3 = new ClsSudZelle();
                            zM.Kandidaten = 0;
                            zS.Kandidaten = 0;
                            zM.Index = -1;
                            zS.Index = -1;
                            a1.Kandidaten = 0;
                            a2.Kandidaten = 0;
                            a3.Kandidaten = 0;
                            int Kanl = Zelle[iForcAInd[0]].Kandidaten;
                            // Walks every chain cell. Setting Kanl to 0 marks the chain as
                            // rejected and stops the walk.
                            for (int i = 0; i < (iAnzChain + 1); i++)
                            {
                                int addr = iForcAInd[i];
                                // falscher Farbwert wird gecheckt
                                if (Zelle[addr].Kandidaten != Kanl)
                                {
                                    // A cell whose mask differs from Kanl must contain both Kanl
                                    // digits plus at least one more; any other difference rejects
                                    // the chain.
                                    if (Zelle[addr].KandidatAnzahl > 2 && (Zelle[addr].Kandidaten & Kanl) == Kanl)
                                    {
                                        if (zM.Kandidaten == 0)
                                        {
                                            // The XOR strips the Kanl bits so the count covers
                                            // only the extra candidates. The first such cell is
                                            // kept as zM with its full mask and index.
                                            zM.Kandidaten = Zelle[addr].Kandidaten ^ Kanl;
                                            if (zM.KandidatAnzahl > 0)
                                            {
                                                zM.Kandidaten = Zelle[addr].Kandidaten;
                                                zM.Index = addr;
                                            }
                                            else
                                            {
                                                zM.Kandidaten = 0;
                                                Kanl = 0;
                                                break;
                                            }
                                        }
                                        else if (zS.Kandidaten == 0 && zM.Kandidaten == Zelle[addr].Kandidaten)
                                        {
                                            // A second extra-candidate cell is accepted as zS only
                                            // if its mask equals zM's. A third one, or one with a
                                            // different mask, rejects the chain.
                                            zS.Kandidaten = Zelle[addr].Kandidaten;
                                            zS.Index = addr;
                                        }
                                        else
                                        {
                                            zM.Kandidaten = 0;
                                            Kanl = 0;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        Kanl = 0;
                                        break;
                                    }
                                }
                                // Consecutive chain cells must share a row or a column; a link
                                // that shares only a block rejects the chain.
                                if (i > 0 && mTabsZeile[iForcAInd[i - 1]] != mTabsZeile[addr] && mTabsSpalt[iForcAInd[i - 1]] != mTabsSpalt[addr])
                                {
                                    zM.Kandidaten = 0;
                                    Kanl = 0;
                                    break;
                                }
                                // Row, column and block numbers are stored as candidates shifted
                                // by one. KandidatAnzahl on a1, a2 and a3 then gives the number of
                                // distinct rows, columns and blocks the chain touches.
                                a1.fSetzKandidatInZelle(mTabsZeile[addr] + 1);
                                a2.fSetzKandidatInZelle(mTabsSpalt[addr] + 1);
                                a3.fSetzKandidatInZelle(mTabsBlock[addr] + 1);
                            }
                            // 1. check
                            if (Kanl != 0 && a1.KandidatAnzahl == a2.KandidatAnzahl && a1.KandidatAnzahl == a3.KandidatAnzahl)
                            {
                                // Accepted only when the chain touches equally many rows, columns
                                // and blocks. The loop is closed through a corner cell taken from
                                // what fINTERSECTION_ZELLEN_VON returns for the two chain ends.
                                // That cell lies in the start's row and the end's column, or in
                                // the start's column and the end's row.
                                int[] xIxNr = new int[2];
                                xIxNr[0] = iForcAInd[0];
                                xIxNr[1] = iForcAInd[iAnzChain];
                                foreach (int i in fINTERSECTION_ZELLEN_VON(xIxNr))
                                {
                                    if (((mTabsZeile[i] == mTabsZeile[iForcAInd[0]]) && (mTabsSpalt[i] == mTabsSpalt[iForcAInd[iAnzChain]])) ||
                                          ((mTabsSpalt[i] == mTabsSpalt[iForcAInd[0]]) && (mTabsZeile[i] == mTabsZeile[iForcAInd[iAnzChain]])))
                                    {
                                        // The closing cell must still hold both Kanl digits.
                                        if ((Zelle[i].Kandidaten & Kanl) == Kanl)
                                        {
                                            // Variant 1 applies when no chain cell has extra
                                            // candidates and the closing cell has more than two.
                                            // Both Kanl digits are removed from the closing cell.
                                            if ((Zelle[i].KandidatAnzahl > 2) && zM.Kandidaten == 0)
                                            {
                                                mTechnik = (byte)LoesTechn.UniqueLoop;
                                                // keine Colors
                                                ZM_INDEX = new int[iAnzChain + 2];
                                                // ZM_INFO is the variant digit followed by
                                                // ZM_INDEX.Length padded to two digits. For example,
                                                // iAnzChain 4 gives a length of 6 and the string
                                                // "106".
                                                ZM_INFO = ("1" + (ZM_INDEX.Length).ToString("0#"));
                                                // ZM_INDEX lists the chain cells followed by the
                                                // closing cell, and the chain cells are recoloured
                                                // alternately by position.
                                                for (int j = 0; j < (iAnzChain + 1); j++)
                                                {
                                                    ZM_INDEX[j] = iForcAInd[j];
                                                    Zelle[iForcAInd[j]].FCfarbe = FarbWert[(j + 1) % 2];
                                                }
                                                ZM_INDEX[(iAnzChain + 1)] = i;
                                                iRemove = 0;
                                                // KandidatNr(1) and KandidatNr(2) of the bivalue
                                                // start cell are the two Kanl digits.
                                                iRemove += fLOESCHE_KANDIDAT(i, Zelle[iForcAInd[0]].KandidatNr(1));
                                                iRemove += fLOESCHE_KANDIDAT(i, Zelle[iForcAInd[0]].KandidatNr(2));
                                                if (iRemove > 0)
                                                {
                                                    if (iMaxSchritt > 0)
                                                    {
                                                        // With iMaxSchritt > 0 the step is stored, and the
                                                        // search ends only when CCCs_SCHRITT_SPEICHERN
                                                        // returns true; otherwise it continues past this
                                                        // hit.
                                                        if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iRemove;
                                                    }
                                                    else
                                                        return iRemove;
                                                }
                                                // Variant 1 ends the scan of corner cells whether or
                                                // not anything was removed.
                                                break;
                                            }
                                            else if (Zelle[i].KandidatAnzahl == 3 && zM.Kandidaten != 0 && zM.Kandidaten == Zelle[i].Kandidaten)
                                            {
                                                // Variant 2 applies when the closing cell has
                                                // exactly three candidates with the same mask as zM.
                                                // Its single extra digit is removed from the cells
                                                // fINTERSECTION_ZELLEN_VON returns for the closing
                                                // cell, zM and zS.
                                                mTechnik = (byte)LoesTechn.UniqueLoop;
                                                // keine Colors
                                                ZM_INDEX = new int[iAnzChain + 2];
                                                ZM_INFO = ("2" + (ZM_INDEX.Length).ToString("0#"));
                                                for (int j = 0; j < (iAnzChain + 1); j++)
                                                {
                                                    ZM_INDEX[j] = iForcAInd[j];
                                                    Zelle[iForcAInd[j]].FCfarbe = FarbWert[(j + 1) % 2];
                                                }
                                                ZM_INDEX[(iAnzChain + 1)] = i;
                                                // The closing cell gets the colour that continues
                                                // the alternation one position past the chain end.
                                                Zelle[i].FCfarbe = FarbWert[(iAnzChain + 2) % 2];
                                                iRemove = 0;
                                                // a3 is reused here as a mask holding only the extra
                                                // digit, so KandidatNr(1) yields that digit.
                                                a3.Kandidaten = (Zelle[i].Kandidaten ^ Kanl);
                                                int[] C123 = new int[3];
                                                C123[0] = i;
                                                C123[1] = zM.Index;
                                                C123[2] = zS.Index;
                                                foreach (int z in fINTERSECTION_ZELLEN_VON(C123))
                                                {
                                                    iRemove += fLOESCHE_KANDIDAT(z, a3.KandidatNr(1));
                                                }
                                                if (iRemove > 0)
                                                {
                                                    if (iMaxSchritt > 0)
                                                    {
                                                        if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iRemove;
                                                    }
                                                    else
                                                        return iRemove;
                                                }
                                            }
                                            // Variant 3 is reached when variant 2 did not return.
                                            // It needs either a closing cell with extra candidates
                                            // and no zS, or a bivalue closing cell with a zS.
                                            if ((Zelle[i].KandidatAnzahl > 2 && zS.Kandidaten == 0) ||
                                                    (Zelle[i].KandidatAnzahl == 2 && zS.Kandidaten != 0))
                                            {
                                                // The closing cell must come after zM in index order
                                                // and share a block, plus a row or a column, with
                                                // zM.
                                                if (i > zM.Index && zM.Kandidaten != 0)
                                                {
                                                    if (mTabsZeile[i] == mTabsZeile[zM.Index] || mTabsSpalt[i] == mTabsSpalt[zM.Index])
                                                    {
                                                        if (mTabsBlock[i] == mTabsBlock[zM.Index])
                                                        {
                                                            mTechnik = (byte)LoesTechn.UniqueLoop;
                                                            // keine Colors
                                                            ZM_INDEX = new int[iAnzChain + 2];
                                                            ZM_INFO = ("3" + (ZM_INDEX.Length).ToString("0#"));
                                                            for (int j = 0; j < (iAnzChain + 1); j++)
                                                            {
                                                                ZM_INDEX[j] = iForcAInd[j];
                                                                Zelle[iForcAInd[j]].FCfarbe = FarbWert[(j + 1) % 2];
                                                            }
                                                            ZM_INDEX[(iAnzChain + 1)] = i;
                                                            Zelle[i].FCfarbe = FarbWert[(iAnzChain + 2) % 2];
                                                            iRemove = 0;
                                                            // If the second Kanl digit occurs exactly twice in
                                                            // the row or column shared by zM and the closing
                                                            // cell, the first Kanl digit is removed from both
                                                            // cells. Otherwise the same test on the first digit
                                                            // removes the second digit.
                                                            if (((mTabsZeile[zM.Index] == mTabsZeile[i]) && (fKANDI_ANZ_AUS_ZEILE(zM.Index, Zelle[iForcAInd[0]].KandidatNr(2)) == 2)) ||
                                                                ((mTabsSpalt[zM.Index] == mTabsSpalt[i]) && (fKANDI_ANZ_AUS_SPALTE(zM.Index, Zelle[iForcAInd[0]].KandidatNr(2)) == 2)))
                                                            {
                                                                iRemove += fLOESCHE_KANDIDAT(zM.Index, Zelle[iForcAInd[0]].KandidatNr(1));
                                                                iRemove += fLOESCHE_KANDIDAT(i, Zelle[iForcAInd[0]].KandidatNr(1));
                                                            }
                                                            else if (((mTabsZeile[zM.Index] == mTabsZeile[i]) && (fKANDI_ANZ_AUS_ZEILE(i, Zelle[iForcAInd[0]].KandidatNr(1)) == 2)) ||
                                                                    ((mTabsSpalt[zM.Index] == mTabsSpalt[i]) && (fKANDI_ANZ_AUS_SPALTE(i, Zelle[iForcAInd[0]].KandidatNr(1)) == 2)))
                                                            {
                                                                iRemove += fLOESCHE_KANDIDAT(zM.Index, Zelle[iForcAInd[0]].KandidatNr(2));
                                                                iRemove += fLOESCHE_KANDIDAT(i, Zelle[iForcAInd[0]].KandidatNr(2));
                                                            }
                                                            if (iRemove > 0)
                                                            {
                                                                if (iMaxSchritt > 0)
                                                                {
                                                                    if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iRemove;
                                                                }
                                                                else
                                                                    return iRemove;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            zM = null;
                            zS = null;
                            a1 = null;
                            a2 = null;
                            a3 = null;
                        } //2Zellen-Chain
                    }
                }
                // 2. Technik Colors
                bool b = (iSollAnzahl == 1);
                // b marks remote-pair-only mode. iSollAnzahl 1 is treated as 0 for the length
                // filter below and is restored before recursing, so child calls still receive 1.
                if (b) iSollAnzahl = 0;
                // The colour test needs an even cell count of at least four, i.e. an odd iAnzChain
                // of 3 or more.
                if ((iAnzChain >= 3) && ((iAnzChain % 2) == 1))
                {
                    // The length filter accepts an exact iSollAnzahl, 0 for any length, or a value
                    // above 7 used as a minimum. For example, iSollAnzahl 9 accepts iAnzChain 9,
                    // 11 and so on, while 5 accepts only 5.
                    if ((iSollAnzahl == iAnzChain) || (iSollAnzahl == 0) || ((iSollAnzahl > 7) && (iSollAnzahl <= iAnzChain)))
                    {
                        // The start cell must carry colour 9 and the end cell colour 8. The same
                        // two values are written back below whenever this step does not end the
                        // search.
                        if ((Zelle[iForcAInd[iAnzChain]].FCfarbe == 8) && (Zelle[iForcAInd[0]].FCfarbe == 9))
                        {
                            // zz counts links without a strong link since the last strong one. The
                            // scan stops with zz at 1 or more at a weak link whose index j is
                            // even, or at the last link. A strong link right after a single weak
                            // link resets zz to 0. So the chain passes only if every even-indexed
                            // link is strong; for iAnzChain 3, links 0 and 2 must be strong and
                            // link 1 may be weak.
                            zz = 0;
                            for (int j = 0; j < iAnzChain; j++)
                            {
                                x = iForcAInd[j];
                                xx = iForcAInd[j + 1];
                                if (KEIN_STRONG_LINK(iNr, x, xx))
                                {
                                    zz = zz + 1;
                                    if ((j == (iAnzChain - 1)) || ((j % 2) == 0)) break;
                                }
                                else if (zz == 1) zz = 0;    // ein StrongLink, nicht akzeptiert
                            }
                            // Bedingung für ein Chain mit Colors: alle Weak-Link und nur kein Strong-Link
                            if (zz == 0)
                            {
                                // The technique is named by cell count: iAnzChain 3, 5 and 7 are
                                // chains of 4, 6 and 8 cells, and longer chains fall to
                                // SingleChainx.
                                switch (iAnzChain)
                                {
                                    case 3:
                                        mTechnik = (byte)LoesTechn.SingleChain4;
                                        break;
                                    case 5:
                                        mTechnik = (byte)LoesTechn.SingleChain6;
                                        break;
                                    case 7:
                                        mTechnik = (byte)LoesTechn.SingleChain8;
                                        break;
                                    default:
                                        mTechnik = (byte)LoesTechn.SingleChainx;
                                        break;
                                }
                                ZM_INDEX = new int[iAnzChain + 1];
                                // Methode Chain24: zwei identische Kandidaten
                                int Kan24 = 0;
                                // Only in remote-pair mode, Kan24 starts as the bivalue mask of
                                // the chain start. The first chain cell with a different mask
                                // zeroes it, so a non-zero value after the loop means every chain
                                // cell holds the same pair.
                                if (b)
                                    if (Zelle[iForcAInd[0]].KandidatAnzahl == 2) Kan24 = Zelle[iForcAInd[0]].Kandidaten;
                                for (int i = 0; i < (iAnzChain + 1); i++)
                                {
                                    ZM_INDEX[i] = iForcAInd[i];
                                    Zelle[iForcAInd[i]].FCfarbe = FarbWert[(i + 1) % 2];
                                    if (Zelle[iForcAInd[i]].Kandidaten != Kan24) Kan24 = 0;
                                }
                                if (Kan24 > 0) mTechnik = (byte)LoesTechn.RemotePair;
                                // The ends are marked 11 and 12 while the step is reported, and
                                // reset to 9 and 8 if this step does not end the search.
                                Zelle[iForcAInd[0]].FCfarbe = 11;               // Anfang des Chains
                                Zelle[iForcAInd[iAnzChain]].FCfarbe = 12;       // Ende des Chains
                                iRemove = 0;
                                int[] iKettenEnden = new int[2];
                                iKettenEnden[0] = iForcAInd[0];
                                iKettenEnden[1] = iForcAInd[iAnzChain];
                                // Eliminations target only the cells fINTERSECTION_ZELLEN_VON
                                // returns for the two chain ends.
                                int[] arr = fINTERSECTION_ZELLEN_VON(iKettenEnden);
                                // A remote pair removes both pair digits. A normal colour chain
                                // removes only iNr, through fLOESCHE_KANDIDAT_IN_REGION.
                                // Remote-pair mode without a matching pair removes nothing.
                                if (mTechnik == (byte)LoesTechn.RemotePair)
                                {
                                    // lösche beide Kandidaten an den KP
                                    int Kan1 = Zelle[iForcAInd[0]].KandidatNr(1);
                                    int Kan2 = Zelle[iForcAInd[0]].KandidatNr(2);
                                    foreach (int i in arr)
                                    {
                                        // Only uncoloured cells with more than one candidate are
                                        // touched, which leaves the chain's own coloured cells
                                        // alone. Each pair digit that fIstKandidatLoeschbar allows
                                        // is deleted, and both digits are passed to ZM_ERGAENZEN
                                        // first.
                                        if (Zelle[i].KandidatAnzahl > 1 && Zelle[i].FCfarbe == 0)
                                        {
                                            if (Zelle[i].fIstKandidatLoeschbar(Kan1))
                                            {
                                                ZM_ERGAENZEN(Kan2, -1, i);
                                                ZM_ERGAENZEN(Kan1, -1, i);
                                                iRemove += Zelle[i].fLoeschKandidatInZelle(Kan1, true, true);
                                            }
                                            if (Zelle[i].fIstKandidatLoeschbar(Kan2))
                                            {
                                                ZM_ERGAENZEN(Kan1, -1, i);
                                                ZM_ERGAENZEN(Kan2, -1, i);
                                                iRemove += Zelle[i].fLoeschKandidatInZelle(Kan2, true, true);
                                            }
                                        }
                                    }
                                }
                                else if (!b)
                                    iRemove = fLOESCHE_KANDIDAT_IN_REGION(iNr, arr);
                                // Uses the same return rule as the loop variants: return at once
                                // with iMaxSchritt 0, otherwise store the step and go on unless
                                // storing returns true.
                                if (iRemove > 0) if (iMaxSchritt > 0) { if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))return iRemove; } else return iRemove;
                                Zelle[iForcAInd[0]].FCfarbe = 9;               // Anfang des Chains
                                Zelle[iForcAInd[iAnzChain]].FCfarbe = 8;       // Ende des Chains
                            }
                        }
                    }
                }
                // Restores the remote-pair flag so the recursion below carries it on.
                if (b) iSollAnzahl = 1;
                fNeuW = FarbWert[Math.Abs(iAnzChain % 2)];
                // To extend the chain, a cell from iPaarIndex is skipped if it is the current cell
                // or the chain start, or if it is already coloured. It is also skipped if it is
                // solved, lacks iNr, or is the previous chain cell.
                for (int i = 0; i < iPaarIndex.Length; i++)
                {
                    xx = iPaarIndex[i];
                    if (xx == iStartIndex || xx == iForcAInd[0])
                    {
                        continue;
                    }
                    else if (Zelle[xx].FCfarbe != 0 || Zelle[xx].KandidatAnzahl == 1 || !(Zelle[xx].fIstKandidatInZelle(iNr)))
                    {
                        continue;
                    }
                    else if (iAnzChain > 0 && iForcAInd[iAnzChain - 1] == xx)
                    { // einen Index (vorher) besuchten weiter nicht testen
                        continue;
                    }
                    // Recursion by link type: same column, then same row, then same block with
                    // neither row nor column shared, so each neighbour is entered at most once
                    // here. The child receives this level's iAnzChain and places itself in the
                    // next slot.
                    if (mTabsSpalt[iStartIndex] == mTabsSpalt[xx]) iRemove = iRemove + fCOLORING_CHAIN_SUCHEN(iNr, xx, iPaarIndex, iAnzChain, iSollAnzahl, iMaxSchritt);
                    // With iMaxSchritt 0, any removal in a branch ends the whole search at once.
                    // Otherwise every branch is explored and the counts add up.
                    if (iRemove > 0 && iMaxSchritt == 0) return iRemove;
                    if (mTabsZeile[iStartIndex] == mTabsZeile[xx]) iRemove = iRemove + fCOLORING_CHAIN_SUCHEN(iNr, xx, iPaarIndex, iAnzChain, iSollAnzahl, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) return iRemove;
                    // hat die Knoten unterschiedliche Spalten, Zeilen und Blöcke?
                    if (mTabsBlock[iStartIndex] == mTabsBlock[xx] && mTabsSpalt[iStartIndex] != mTabsSpalt[xx] && mTabsZeile[iStartIndex] != mTabsZeile[xx])
                        iRemove = iRemove + fCOLORING_CHAIN_SUCHEN(iNr, xx, iPaarIndex, iAnzChain, iSollAnzahl, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) return iRemove;
                }
                // falls eine neue Zelle für die Kette definiert wurde, diese wieder löschen
                if (((iAnzChain + 1) < cellCount) && (iForcAInd[(iAnzChain + 1)] != -1))
                {
                    // After all neighbours are tried, the slot of the last child is cleared.
                    // Deeper slots are cleared by the child levels themselves, so the chain
                    // shrinks back to this level on return.
                    Zelle[iForcAInd[(iAnzChain + 1)]].FCfarbe = 0;
                    iForcAInd[(iAnzChain + 1)] = -1;
                }
            }
            // Returns 0 without any work if the start cell was already coloured or the chain was
            // full.
            return iRemove;
        }
        /// <summary>
        /// Returns false when the two cells share a block, column or row in which iNr occurs in
        /// exactly two cells, counted from Index2's house; such a link counts as strong. Returns
        /// true otherwise, including when the cells share no house.
        /// </summary>
        public bool KEIN_STRONG_LINK(int iNr, int Index1, int Index2)
        {
            if (mTabsBlock[Index1] == mTabsBlock[Index2] && (fKANDI_ANZ_AUS_BLOCK(Index2, iNr) == 2)) return false;
            if (mTabsSpalt[Index1] == mTabsSpalt[Index2] && (fKANDI_ANZ_AUS_SPALTE(Index2, iNr) == 2)) return false;
            if (mTabsZeile[Index1] == mTabsZeile[Index2] && (fKANDI_ANZ_AUS_ZEILE(Index2, iNr) == 2)) return false;
            return true;
        }
        /// <summary>
        /// Returns the only other cell holding iKandiNr in Index1's row (iRegionTyp 1), column (2)
        /// or block (3), or -1 when there is no such cell or more than one. Any other iRegionTyp
        /// leaves the queue empty and yields -1. For example, a row with the digit in Index1 and in
        /// two other cells returns -1 as soon as the second is found.
        /// </summary>
        private int STRONG_LINK_INDEX_IN_ZSBD(int iKandiNr, int Index1, int iRegionTyp)
        {
            int strongIndex = -1;
            int[] ZSBQueue = new int[0];
            // Zeile Spalte Block-Queue bilden
            switch (iRegionTyp)
            {
                case 1:
                    ZSBQueue = mZeilenIndex[mTabsZeile[Index1]];
                    break;
                case 2:
                    ZSBQueue = mSpaltenIndex[mTabsSpalt[Index1]];
                    break;
                case 3:
                    ZSBQueue = mBlockIndex[mTabsBlock[Index1]];
                    break;
            }
            foreach (int j in ZSBQueue)
            {
                if (j != Index1 && Zelle[j].fIstKandidatInZelle(iKandiNr))
                {
                    if (strongIndex == -1) strongIndex = j;
                    else return -1;		// mehr als ein Strong-Link gefunden -> Abbruch
                }
            }
            return strongIndex;
        }
        /// <summary>
        /// True when the two cells share a row, column or block, and also when both indexes name
        /// the same cell.
        /// </summary>
        public bool fINDEX_IN_EINER_REGION(int Index1, int Index2)
        {
            if (mTabsZeile[Index1] == mTabsZeile[Index2] || mTabsSpalt[Index1] == mTabsSpalt[Index2] || mTabsBlock[Index1] == mTabsBlock[Index2]) return true;
            return false;
        }
        /// <summary>
        /// For each iPaarIndex entry coloured 8, colours the other cells holding iNr with 2
        /// (leaving cells coloured 8 or 9 unchanged). fX_COLORS_MARKIEREN then spreads colours 5
        /// and 13 from that seed before three eliminations are tried. Unlike the chain search,
        /// iStartIndex is a position within iPaarIndex, not a cell index.
        /// </summary>
        public int X_COLORS(int iNr, int iStartIndex, int[] iPaarIndex, int iMaxSchritt)
        {
            int iRemove = 0;
            byte farbe = 0;
            for (int xd = 0; xd < iPaarIndex.Length; xd++)
            {
                if (Zelle[iPaarIndex[xd]].FCfarbe == 8)
                {
                    int i, k;
                    bool b1, b2;
                    // ZM_INDEX restarts with the cell iPaarIndex[iStartIndex], and every other
                    // cell holding iNr is appended through ZM_ERGAENZEN.
                    ZM_INDEX = new int[] { iPaarIndex[iStartIndex] };
                    for (i = 0; i < cellCount; i++)
                    {
                        if (i != iPaarIndex[iStartIndex] && Zelle[i].fIstKandidatInZelle(iNr))
                        {
                            ZM_ERGAENZEN(-1, -1, i);
                            // Colour 2 marks candidate cells not yet classified;
                            // fX_COLORS_MARKIEREN turns only colour-2 cells into 5 or 13.
                            if (Zelle[i].FCfarbe != 8 && Zelle[i].FCfarbe != 9) Zelle[i].FCfarbe = 2;
                        }
                    }
                    // The result is non-zero only if at least one cell was promoted to 13, and the
                    // three techniques run only in that case.
                    iRemove = fX_COLORS_MARKIEREN(iNr, iPaarIndex[xd], iMaxSchritt);
                    if (iRemove > 0)
                    {
                        // X-Color - Technik 1
                        iRemove = 0;
                        // Technique 1: a colour-5 cell loses iNr if the cells in its mGZellenIndex
                        // include one coloured 8 or 13 and one coloured 9. The inner loop stops
                        // after the first deletion for that cell.
                        for (k = 0; k < cellCount; k++)
                        {
                            if (Zelle[k].FCfarbe == 5)
                            {
                                b1 = false; b2 = false;
                                foreach (int xn in mGZellenIndex[k])
                                {
                                    if (xn != k)
                                    {
                                        farbe = Zelle[xn].FCfarbe;
                                        if (farbe == 8 || farbe == 13) b1 = true;
                                        else if (farbe == 9) b2 = true;
                                        if (b1) if (b2)
                                            {
                                                mTechnik = 86;	// X-Color - Technik 1
                                                ZM_ERGAENZEN(iNr, -1, k);
                                                // keine Colors
                                                iRemove += Zelle[k].fLoeschKandidatInZelle(iNr, true, true);
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                        if (iRemove > 0) if (iMaxSchritt > 0) { if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))return iRemove; } else return iRemove;
                        // X-Color - Technik 2
                        iRemove = 0;
                        // Technique 2: if a cell coloured 8 or 13 lists another such cell in its
                        // mGZellenIndex, every colour-9 cell is set to iNr and recoloured 1. Each
                        // of these cells counts as one removal.
                        for (int z = 0; z < cellCount; z++)
                        {
                            if (Zelle[z].FCfarbe == 8 || Zelle[z].FCfarbe == 13)
                            {
                                foreach (int j in mGZellenIndex[z])
                                {
                                    if (j != z)
                                    {
                                        farbe = Zelle[j].FCfarbe;
                                        if (farbe == 8 || farbe == 13)
                                        {
                                            for (int zw = 0; zw < cellCount; zw++)
                                            {
                                                mTechnik = 87;	// X-Color - Technik 2
                                                if (Zelle[zw].FCfarbe == 9)
                                                {
                                                    iRemove++;
                                                    ZM_ERGAENZEN(-1, iNr, zw);
                                                    Zelle[zw].FCfarbe = 1;
                                                    Zelle[zw].Wert = iNr;
                                                }
                                            }
                                            if (iRemove > 0) if (iMaxSchritt > 0) { if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))return iRemove; } else return iRemove;
                                        }
                                    }
                                }
                            }
                        }
                        // X-Color - Technik 3
                        iRemove = 0;
                        // Technique 3: a block, column or row qualifies if it holds iNr in at
                        // least two cells and all of them are coloured 5. Every colour-9 cell is
                        // then set to iNr, as in technique 2. A single iNr cell with another
                        // colour stops the count and rules the house out.
                        int[] XIndex = new int[0];
                        for (int d = 0; d < gridSize; d++)
                        {
                            for (int c = 0; c < 3; c++)
                            {
                                switch (c)
                                {
                                    case 0:	XIndex = mBlockIndex[d];
                                        break;
                                    case 1:	XIndex = mSpaltenIndex[d];
                                        break;
                                    case 2:	XIndex = mZeilenIndex[d];
                                        break;
                                }
                                iRemove = 0;
                                int kA = 0;
                                int kAF = 0;
                                foreach (int jj in XIndex)
                                {
                                    if (Zelle[jj].fIstKandidatInZelle(iNr))
                                    {
                                        kA++;
                                        if (Zelle[jj].FCfarbe == 5) kAF++;
                                        else
                                        {
                                            kA = 0;
                                            break;
                                        }
                                    }
                                }
                                if (kA > 1 && kA == kAF)
                                {
                                    for (int f = 0; f < cellCount; f++)
                                    {
                                        mTechnik = 88;	// X-Color - Technik 3
                                        if (Zelle[f].FCfarbe == 9)
                                        {
                                            iRemove++;
                                            ZM_ERGAENZEN(-1, iNr, f);
                                            Zelle[f].FCfarbe = 1;
                                            Zelle[f].Wert = iNr;
                                        }
                                    }
                                }
                                if (iRemove > 0) if (iMaxSchritt > 0) { if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return iRemove; } else return iRemove;
                            }
                        }
                    }
                    // Clears every colour except 8 and 9 so the next seed starts from a fresh
                    // marking. When a step returns early, these colours stay in place.
                    for (k = 0; k < cellCount; k++) if (Zelle[k].FCfarbe != 8 && Zelle[k].FCfarbe != 9) Zelle[k].FCfarbe = 0;
                }
            }
            // Returns 0 when no iPaarIndex cell is coloured 8. Otherwise it returns the count from
            // the last technique tried.
            return iRemove;
        }
        /// <summary>
        /// Marks recursively from a cell coloured 8 or 13. Its colour-2 cells with iNr become 5,
        /// and in each house a lone remaining colour-2 cell becomes 13 and is marked from in turn.
        /// Returns the number of cells turned to 13, or 0 if iIndex has any other colour.
        /// </summary>
        private int fX_COLORS_MARKIEREN(int iNr, int iIndex, int iMaxSchritt)
        {
            int iRemove = 0;
            byte farbe = 0;
            if (Zelle[iIndex].FCfarbe == 8 || Zelle[iIndex].FCfarbe == 13)
            {
                int[] XIndex = new int[0];
                ZM_ERGAENZEN(-1, -1, iIndex);
                // Cells in mGZellenIndex[iIndex] that still have colour 2 and hold iNr are turned
                // to 5.
                foreach (int j in mGZellenIndex[iIndex])
                {
                    if (Zelle[j].FCfarbe == 2 && Zelle[j].fIstKandidatInZelle(iNr))
                    {
                        ZM_ERGAENZEN(-1, -1, j);
                        Zelle[j].FCfarbe = 5;
                    }
                }
                // Scans every block, column and row for cells holding iNr. A house containing a
                // cell coloured 8, 13 or 9 is skipped entirely.
                for (int d = 0; d < gridSize; d++)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        switch (c)
                        {
                            case 0: XIndex = mBlockIndex[d];
                                break;
                            case 1: XIndex = mSpaltenIndex[d];
                                break;
                            case 2: XIndex = mZeilenIndex[d];
                                break;
                        }
                        int kA = 0;
                        int kAF = 0;
                        // kA counts the iNr cells, kAF counts those coloured 5, and kX keeps the
                        // last cell with any other colour.
                        int kX = -1;
                        foreach (int ji in XIndex)
                        {
                            if (Zelle[ji].fIstKandidatInZelle(iNr))
                            {
                                farbe = Zelle[ji].FCfarbe;
                                switch (farbe)
                                {
                                    case (8):
                                    case (13):
                                    case (9):
                                        kA = 0;
                                        break;
                                    default:
                                        kA++;
                                        if (farbe == 5) kAF++;
                                        else kX = ji;
                                        break;
                                }
                                // kA drops to 0 only at an 8, 13 or 9 cell, which ends the scan of
                                // this house.
                                if (kA <= 0) break;
                            }
                        }
                        // Requires exactly one non-5 cell among at least two. kA == kAF + 1
                        // guarantees kX was set, and && evaluates the colour test only then. For
                        // example, three iNr cells coloured 5, 5 and 2 give kA 3 and kAF 2, and
                        // the colour-2 cell is promoted.
                        if (kA > 1 && kA == (kAF + 1) && Zelle[kX].FCfarbe == 2)
                        {
                            bool b = true;
                            // The candidate is rejected if any cell in its mGZellenIndex holds iNr
                            // with colour 8 or 13.
                            foreach (int ii in mGZellenIndex[kX])
                            {
                                if (Zelle[ii].fIstKandidatInZelle(iNr)) if (Zelle[ii].FCfarbe == 8 || Zelle[ii].FCfarbe == 13)
                                    {
                                        b = false;
                                        break;
                                    }
                            }
                            if (b)
                            {
                                // Recolouring to 13 before recursing means this cell is no longer
                                // colour 2, so it cannot be promoted again and the recursion ends.
                                Zelle[kX].FCfarbe = 13;
                                iRemove++;
                                iRemove += fX_COLORS_MARKIEREN(iNr, kX, iMaxSchritt);
                            }
                        }
                    }
                }
            }
            return iRemove;
        }
        /// <summary>
        /// For each digit j with at least 6 positions, the listed base/cover house-type patterns
        /// are tried. 1, 2 and 3 are passed as house types: row, column and block. With iMaxSchritt 0 the
        /// first success ends the digit loop, otherwise each step is stored and iRemove keeps only
        /// the last call's count.
        /// </summary>
        public int FRANKEN_MUTANT_FISH(int iTechnik, int iMaxSchritt)
        {
            int iRemove = 0;
            int[] i;
            for (int j = 1; j <= gridSize; j++)
            {
                //soviele Kandidaten Positionen, dass Fish passen kann
                i = fALL_IX_MIT_KANDIDAT(j);
                if (i.Length < 6) continue;
                // CCCs_SCHRITT_SPEICHERN is called with 0 once for each digit that passes, before
                // that digit's patterns are tried.
                CCCs_SCHRITT_SPEICHERN(0);
                // With 110, each swordfish pattern is six house types in two groups of three, and
                // jellyfish patterns use two groups of four. Most groups are listed once in each
                // order, such as (1,1,2 | 3,3,2) and later (3,3,2 | 1,1,2); the fifth swordfish
                // call uses (2,1,3 | 2,1,3).
                if (iTechnik == 110)
                {
                    // Sword NNN MMM
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 1, 1, 2, 3, 3, 2, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 2, 2, 1, 3, 3, 1, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 3, 3, 2, 1, 1, 2, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 3, 3, 1, 2, 2, 1, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 2, 1, 3, 2, 1, 3, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    // Jelly NNNN MMMM
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 1, 1, 1, 2, 3, 3, 3, 2, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 2, 2, 2, 1, 3, 3, 3, 1, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 3, 3, 3, 2, 1, 1, 1, 2, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 3, 3, 3, 1, 2, 2, 2, 1, 110, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                }
                // With 109, each pattern has one group made only of rows (1) or only of columns
                // (2). The other group mixes the other line type with blocks (3), e.g. (1,1,1 |
                // 2,2,3) for swordfish and (1,1,1,1 | 2,2,2,3) for jellyfish.
                if (iTechnik == 109)
                {
                    // Sword NNNN MMM
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 1, 1, 1, 2, 2, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 1, 1, 1, 2, 3, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 2, 2, 2, 1, 1, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 2, 2, 2, 1, 3, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 1, 1, 3, 2, 2, 2, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 1, 3, 3, 2, 2, 2, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 2, 2, 3, 1, 1, 1, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(j, i, 2, 3, 3, 1, 1, 1, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    // Jelly NNNN MMM
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 1, 1, 1, 1, 2, 2, 2, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 1, 1, 1, 1, 2, 3, 3, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 2, 2, 2, 2, 1, 1, 1, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 2, 2, 2, 2, 1, 3, 3, 3, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 1, 1, 1, 3, 2, 2, 2, 2, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 1, 3, 3, 3, 2, 2, 2, 2, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 2, 2, 2, 3, 1, 1, 1, 1, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                    iRemove = fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(j, i, 2, 3, 3, 3, 1, 1, 1, 1, 109, iMaxSchritt);
                    if (iRemove > 0 && iMaxSchritt == 0) break;
                }
            }
            i = null;
            return iRemove;
        }
    }
}

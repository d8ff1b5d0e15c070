using System;

namespace MitaRex
{
  public partial class SudokuBoard
  {
    /// <summary>
    /// Lädt die Indizes je Zeile, Spalte, Block und Farbblock sowie je Zelle alle Zellen ihrer
    /// Zeile, Spalte, Block und Farbblock; jede Liste aufsteigend.
    /// </summary>
    private void fALL_IX_JE_ZSBG_LADEN()
    {
      mZeilenIndex = new int[gridSize][];
      mSpaltenIndex = new int[gridSize][];
      mBlockIndex = new int[gridSize][];
      mFarbBlIndex = new int[gridSize][];
      int[] iZ = new int[gridSize], iS = new int[gridSize], iB = new int[gridSize], iF = new int[gridSize];
      for (int i = 0; i < gridSize; i++)
      {
        mZeilenIndex[i] = new int[gridSize];
        mSpaltenIndex[i] = new int[gridSize];
        mBlockIndex[i] = new int[gridSize];
        mFarbBlIndex[i] = new int[gridSize];
      }
      for (int i = 0; i < cellCount; i++)
      {
        mZeilenIndex[mTabsZeile[i]][iZ[mTabsZeile[i]]++] = i;
        mSpaltenIndex[mTabsSpalt[i]][iS[mTabsSpalt[i]]++] = i;
        mBlockIndex[mTabsBlock[i]][iB[mTabsBlock[i]]++] = i;
        mFarbBlIndex[mTabsFarbB[i]][iF[mTabsFarbB[i]]++] = i;
      }
      mGZellenIndex = new int[cellCount][];
      for (int i = 0; i < cellCount; i++)
      {
        mGZellenIndex[i] = fALL_IX_FUER_ZELLE(i);
        Array.Sort(mGZellenIndex[i]);
      }
    }
  }
}

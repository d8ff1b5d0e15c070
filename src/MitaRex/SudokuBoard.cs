/*
 * Models a Sudoku board made of blockRows x blockColumns blocks as a flat array of cells, each
 * holding a value and a candidate bitmask, and runs a step-by-step solver over it. The constructor
 * gives every cell a row, column, block and colour-block number and fills bit-lookup tables shared
 * by all boards. The region queries, candidate counts and eliminations read these numbers through
 * the region index tables. NAECHSTER_LOESUNGSSCHRITT tries solving techniques from cheapest to
 * hardest and stops at the first that finds something. CCCs_SCHRITT_SPEICHERN snapshots the board,
 * records the step a caller has applied unless a similar one is already stored, and then restores
 * the snapshot.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ZendaRix;
using SudoGuCls3;

namespace MitaRex
{
  public partial class SudokuBoard 
  {
    //Sudoku X x Y, Zeilen x Spalten
    private byte blockRows; //Zeilen-Faktor-Anzahl
    private byte blockColumns; //Spalten-Faktor-Anzahl
    /// <summary>
    /// Equals blockRows * blockColumns and is the length of every row, column, block and colour
    /// block, e.g. 9 for 3 x 3 blocks.
    /// </summary>
    private byte gridSize; //Zeilen-Spalten-Blöcke-Anzahl
    private int cellCount; //Zellen-Anzahl
    /// <summary>
    /// Mask with one bit set per digit, (1 &lt;&lt; gridSize) - 1, e.g. 511 for 9 digits; it also
    /// sizes the lookup tables, which are indexed by mask.
    /// </summary>
    private int allCandidates;
    private int digitSum;
    private int cSymm; //Symmetrie aus System.DateTime
    private int[] chainIndices;
    private int[][] alsCells;
    private int[] iForcAInd;
    private bool mMitLoesung;
    private bool mAbbruch;
    private string mName;
    private string mTitel; //Titel kann dem Sudoku zugewiesen werden
    private byte mSudokuTyp;
    private long boardNumber;
    private byte mTechnik;
    private byte mKandiArt;
    private int mMaxVorgabe;
    private int mLevel;
    private int chainCandidate;
    private int chainValue;
    private ClsSudZelle mZMmehrKandi;
    private int chainCount;
    private short mAnzLoesg;
    private int mAnzRekursion;
    private string[] mUltraHints;
    private int[] mTabsZeile;
    private int[] mTabsSpalt;
    private int[] mTabsBlock;
    private int[] mTabsFarbB;
    public int[] NumDigits; //Anzahl gesetzter Bits je Kandidatenmaske
    /// <summary>
    /// These tables are static, so each new board rebuilds them for its own size, and all boards
    /// then share the tables of the board built last.
    /// </summary>
    public static int[] Digit2Mask; //Mask der Wertigkeit 1, 2, 4, 8 etc..
    public static int[] Mask2Digit; //Wertigkeit
    /// <summary>
    /// LowDigit and HighDigit hold a single-bit mask, not a digit number; Mask2Digit turns that
    /// mask into the digit.
    /// </summary>
    public static int[] LowDigit; //niedrigstes gesetztes Bit
    public static int[] HighDigit; //höchstes gesetztes Bit
    private Random rand = new Random(); //zufällig verschiedene Ergebnisse
    private int[][] mZeilenIndex;
    private int[][] mSpaltenIndex;
    private int[][] mBlockIndex;
    private int[][] mFarbBlIndex;
    private int[][] mGZellenIndex;
    /// <summary>
    /// Maps packed priority keys to cell indices in ascending key order; rebuilt on every
    /// fPRIORITÄTEN_LISTE call.
    /// </summary>
    private SortedList SLprior = new SortedList();
    private SudoGuSchrittweise stepRecorder;
    /// <summary>
    /// Snapshot for CCCs_SCHRITT_SPEICHERN: the candidate mask of an open cell, or the value
    /// shifted left by gridSize for a placed cell.
    /// </summary>
    private int[] iCCCmerk;
    private byte[] FarbWert = { 8, 9 };
    private SortedList Sl_TechZaehler = new SortedList();
    private string sDebug = string.Empty;
    private string bugText = string.Empty;
    private string sInfo = string.Empty;
    public ClsSudZelle[] Zelle;
    public int[] QuadStart;

    /// <summary>
    /// Builds the cells, their region numbers and the bit tables. Only for the names "C", "Crek"
    /// and "CT" does it also call fALL_IX_JE_ZSBG_LADEN and create the step recorder and iCCCmerk,
    /// which the step methods below need.
    /// </summary>
    public SudokuBoard(string sClsName, byte iZeilenFaktor, byte iSpaltenFaktor, byte iSudokuTyp)
    {
      mName = sClsName;
      mSudokuTyp = iSudokuTyp; //SudokuTyp
      boardNumber = 0;
      mAbbruch = false;
      mMitLoesung = false;
      mZMmehrKandi = new ClsSudZelle();
      mZMmehrKandi.Kandidaten = 0;
      mKandiArt = 2;
      mLevel = 7;

      blockRows = iZeilenFaktor; //Anzahl der Zeilen pro Block
      // Factors outside 1..5 fall back to 3, so gridSize is at most 25; the mask tables then get
      // 2^25 = 33,554,432 entries each.
      if (blockRows < 1 || blockRows > 5) { blockRows = 3; } //falls nix übergeben wird
      blockColumns = iSpaltenFaktor; //Anzahl der Spalten pro Block
      if (blockColumns < 1 || blockColumns > 5) { blockColumns = 3; } //falls nix übergeben wird
      gridSize = (byte)(blockRows * blockColumns); //Zeilen-Spalten-Block-Anzahl
      cellCount = gridSize * gridSize; //Zellen-Anzahl
      allCandidates = (1 << gridSize) - 1; //max Kandidat
      digitSum = 0; //Ergebnissummenprüfung gelöster Sudokus
      for (int i = 0; i < gridSize; i++) { digitSum += i + 1; } //1+2+...+9 = 45
      // This local Random hides the field rand and is used only to pick cSymm.
      Random rand = new Random((int)DateTime.Now.Ticks);
      cSymm = rand.Next(1, 3); //Symmetrie-Variante 1 oder 2

      Zelle = new ClsSudZelle[cellCount];
      mTabsZeile = new int[cellCount]; //Zeilenindizierung
      mTabsSpalt = new int[cellCount]; //Spaltenindizierung
      mTabsBlock = new int[cellCount]; //Blockindizierung
      mTabsFarbB = new int[cellCount]; //Farbblockindizierung - Vorbereitung
      for (int i = 0; i < cellCount; i++) //81 Zellen erstellen == 9 Zeilen x 9 Spalten
      {
        Zelle[i] = new ClsSudZelle(); //Erstellen und zuweisen
        Zelle[i].Name = sClsName;
        Zelle[i].Index = i;
        mTabsZeile[i] = Math.Abs(i / gridSize); //1.Zeile: Index 0 / 9 == 0
        mTabsSpalt[i] = i % gridSize; //1.Spalte: Index (0; 9; 18; ...; 72) == 0
        // Blocks are numbered row-major. For 9 x 9, cell 40 is row 4, column 4, giving (4 / 3) * 3
        // + 4 / 3 = 4. For 2 x 3 blocks, multiplying by blockRows works because a band holds
        // gridSize / blockColumns = blockRows blocks.
        mTabsBlock[i] = Math.Abs(mTabsZeile[i] / blockRows) * blockRows + Math.Abs(mTabsSpalt[i] / blockColumns);
        // The colour block is the cell's place inside its block, e.g. 4 for the middle cell of a
        // 3 x 3 block.
        mTabsFarbB[i] = (mTabsZeile[i] % blockRows) * blockColumns + mTabsSpalt[i] % blockColumns;
      }
      //linker/rechter Bit-/Ziffernwert                
      LowDigit = new int[allCandidates + 1];
      HighDigit = new int[allCandidates + 1];
      Mask2Digit = new int[allCandidates + 1];
      Digit2Mask = new int[gridSize + 1];
      Digit2Mask[0] = 0;
      // Digit n maps to bit n - 1, e.g. digit 1 to 1 and digit 4 to 8; index 0 stays 0 for "no
      // digit".
      for (int i = 0; i < gridSize; i++) { Digit2Mask[i + 1] = 1 << i; }
      NumDigits = new int[allCandidates + 1];
      // NumDigits is the bit count of each mask: NumDigits[5] (binary 101) is 2. It is rewritten
      // on every inner pass, so the last pass leaves the full count.
      for (int di = 1; di <= allCandidates; di++)
      {
        int size = 0;
        for (int i = 1; i <= gridSize; i++)
        {
          if ((di & Digit2Mask[i]) != 0) { size++; }
          NumDigits[di] = size;
        }
        Mask2Digit[di] = 0;
      }
      // Mask2Digit stays 0 for every mask with more than one bit; only single-bit masks map to a
      // digit, e.g. Mask2Digit[4] = 3.
      Mask2Digit[0] = 0;
      for (int i = 1; i <= gridSize; i++)
      {
        Mask2Digit[Digit2Mask[i]] = i;
      }
      LowDigit[0] = 0;
      HighDigit[0] = 0;
      // For each mask, the first loop finds the lowest set bit and the second the highest, e.g.
      // mask 6 (binary 110) gives LowDigit 2 and HighDigit 4.
      for (int di = 1; di <= allCandidates; di++)
      {
        for (int i = 1; i <= gridSize; i++)
        {
          int val = Digit2Mask[i];
          if ((di & val) != 0)
          {
            LowDigit[di] = val;
            break;
          }
        }
        for (int i = gridSize; i != 0; i--)
        {
          int val = Digit2Mask[i];
          if ((di & val) != 0)
          {
            HighDigit[di] = val;
            break;
          }
        }
      }
      // The region index tables, chain state, step recorder and snapshot are set up only for these
      // names.
      if (mName == "C" || mName == "Crek" || mName == "CT")
      {
        fALL_IX_JE_ZSBG_LADEN();
        chainIndices = new int[0];
        ZM_MEHR_KANDIDATEN = 0;
        ALLE_TIPPS_NULL(this);
        iCCCmerk = new int[cellCount];
      }
    }
    /// <summary>
    /// Replaces the step recorder with a fresh one started from startBoard, dropping all recorded
    /// steps.
    /// </summary>
    public void ALLE_TIPPS_NULL(SudokuBoard startBoard)
    {
      stepRecorder = new SudoGuSchrittweise(startBoard);
    }
    public int ALLE_TIPPS_NR
    {
      get { return stepRecorder.SchrittNr; }
    }
    public int ALLE_TIPPS_MAX
    {
      get { return stepRecorder.SchrittMax; }
    }
    /// <summary>
    /// Returns null for a step number outside 0..SchrittMax instead of passing it to the recorder.
    /// </summary>
    public SudokuBoard ALLE_TIPPS_SCHRITT(int iSchrittNr)
    {
      if (iSchrittNr >= 0 && iSchrittNr <= stepRecorder.SchrittMax)
        return stepRecorder.SCHRITT(iSchrittNr);
      else
        return null;
    }
    /// <summary>
    /// Fills SLprior with every cell whose candidate mask is not empty and returns how many there
    /// are. Index 0 of the list is the most constrained cell.
    /// </summary>
    private int fPRIORITÄTEN_LISTE_AUFBAUEN()
    {
      Int64 iSLprior = 1;
      SLprior.Clear();
      SLprior.TrimToSize();
      for (int iCZ = cellCount - 1; iCZ >= 0; iCZ--)
      {
        if (NumDigits[Zelle[iCZ].Kandidaten] > 0)
        {
          // Only open cells (value 0) are counted in each region, so zA, sA and bA are the numbers
          // of unsolved cells in the row, column and block.
          int zA = ALL_IX_AUS_ZEILE(iCZ, false).Length;
          iSLprior = zA;
          int sA = ALL_IX_AUS_SPALTE(iCZ, false).Length;
          if (iSLprior > sA) iSLprior = sA;
          int bA = ALL_IX_AUS_BLOCK(iCZ, false).Length;
          if (iSLprior > bA) iSLprior = bA;
          // The key packs four 16-bit fields from most to least significant. First comes the
          // smallest count of open cells among the cell's row, column and block. Then comes the
          // product of those three counts, then the candidate count, so cells with few
          // possibilities rank first.
          iSLprior <<= 16;
          // Example: open counts 3, 4 and 2 with 2 candidates at cell 10 give the fields 2, 24, 2
          // and 10. The product fits in 16 bits, because 25 * 25 * 25 = 15625.
          iSLprior += (zA * sA * bA);
          iSLprior <<= 16;
          iSLprior += NumDigits[Zelle[iCZ].Kandidaten]; //wenige Möglichkeiten zuerst
          iSLprior <<= 16;
          // With the cell index as the lowest field, every key is unique, so no cell overwrites
          // another in the list.
          iSLprior += iCZ;
          SLprior[iSLprior] = iCZ;
        }
      }
      return SLprior.Count;
    }
    /// <summary>
    /// Rebuilds the whole list on each call and returns the cell at position iListenIndex, or -1
    /// when the list is shorter.
    /// </summary>
    public int fPRIORITÄTEN_LISTE(int iListenIndex)
    {
      fPRIORITÄTEN_LISTE_AUFBAUEN();
      if (SLprior.Count > iListenIndex)
        return Convert.ToInt32(SLprior.GetByIndex(iListenIndex));
      else
        return -1;
    }
    /// <summary>
    /// Returns "solved + unsolved = total", e.g. "30 + 51 = 81", or an empty string while no cell
    /// is solved yet.
    /// </summary>
    public string STAND()
    {
      int iNichtGelöstZähler = ANZAHL_UNGELOEST();
      if (cellCount - iNichtGelöstZähler == 0)
        return string.Empty;
      else
        return string.Format("{0} + {1} = {2}", cellCount - iNichtGelöstZähler, iNichtGelöstZähler, cellCount);
    }
    public int ANZAHL_UNGELOEST()
    {
      int anzahl = 0;
      for (int i = 0; i < cellCount; i++)
        if (Zelle[i].Wert == 0)
          anzahl++;
      return anzahl;
    }
    public byte BoxRows { get { return blockRows; } }
    public byte BoxCols { get { return blockColumns; } }
    /// <summary>
    /// Setting the name also renames every cell, so the cells keep the board's name.
    /// </summary>
    public string Name
    {
      get { return mName; }
      set
      {
        mName = value;
        for (int idx = 0; idx < cellCount; idx++)
          Zelle[idx].Name = value;
      }
    }
    public byte SudokuTyp { get { return mSudokuTyp; } set { mSudokuTyp = value; } }
    public string Titel { get { return mTitel; } set { mTitel = value; } }
    public bool MitLoesung { get { return mMitLoesung; } set { mMitLoesung = value; } }
    public bool bAbbruch { get { return mAbbruch; } set { mAbbruch = value; } }
    public long BoardNumber { get { return boardNumber; } set { boardNumber = value; } }
    public int Symmetrie { get { return cSymm; } }
    public byte Technik { get { return mTechnik; } set { mTechnik = value; } }
    public int[] TabsZeile { get { return mTabsZeile; } }
    public int[] TabsSpalt { get { return mTabsSpalt; } }
    public int[] TabsBlock { get { return mTabsBlock; } }

    public byte KandiArt { get { return mKandiArt; } set { mKandiArt = value; } }
    public int Level { get { return mLevel; } set { mLevel = value; } }
    public int MaxVorgabe { get { return mMaxVorgabe; } set { mMaxVorgabe = value; } }

    public string[] UltraHints { get { return mUltraHints; } set { mUltraHints = value; } }
    public SortedList TechZaehler { get { return Sl_TechZaehler; } set { Sl_TechZaehler = value; } }

    /// <summary>
    /// Returns true when a technique found a step. The techniques run in a fixed order from cheap
    /// to costly, and each later one runs only while SolutionStep is still 0. If
    /// bMitLoesungAusfuehren is false, the board is stored before the search with
    /// fSUD_MERKER(true), and fSUD_MERKER(false) is called afterwards only when a step was found.
    /// </summary>
    public bool NAECHSTER_LOESUNGSSCHRITT(bool bMitLoesungAusfuehren, bool bMitDiabolischAbbruch)
    {
      ZM_MEHR_KANDIDATEN = 0;
      mUltraHints = new string[0];
      int SolutionStep = 0;
      int[] iMerkZelle = new int[cellCount];
      if (!bMitLoesungAusfuehren)
        fSUD_MERKER(ref iMerkZelle, true);

      if (SolutionStep == 0)
      {
        // First pass: naked singles, tried only in open cells whose row, column or block has
        // exactly one open cell left.
        for (int i = 0; SolutionStep == 0 && i < cellCount; i++)
          if (Zelle[i].Wert == 0)
            if (ALL_IX_AUS_ZEILE(i, false).Length == 1 ||
                ALL_IX_AUS_SPALTE(i, false).Length == 1 ||
                ALL_IX_AUS_BLOCK(i, false).Length == 1)
              SolutionStep += NACKTE_SUCHEN(i, 1, 0);
      }
      if (SolutionStep == 0)
        SolutionStep = VERSTECKTE_SUCHEN(-1, 1, 0, false);
      if (SolutionStep == 0)
        SolutionStep = NACKTE_SUCHEN(-1, 1, 0);
      if (SolutionStep == 0)
        SolutionStep = GRID_ANALYSE(4, 0);
      if (SolutionStep == 0)
        SolutionStep = GRID_ANALYSE(6, 0);
      if (SolutionStep == 0)
      {
        // With bMitDiabolischAbbruch set, each of these gates returns false once the techniques
        // allowed for a level below the threshold are exhausted. For example, with mLevel 3 the
        // search stops before the pair techniques.
        if (mLevel < 4 && bMitDiabolischAbbruch)
          return false;
      }
      if (SolutionStep == 0)
        SolutionStep = NACKTE_SUCHEN(-1, 2, 0);
      if (SolutionStep == 0)
        SolutionStep = GRID_ANALYSE(24, 0);
      if (SolutionStep == 0)
      {
        if (mLevel < 5 && bMitDiabolischAbbruch)
          return false;
      }
      if (SolutionStep == 0)
        SolutionStep = NACKTE_SUCHEN(-1, 3, 0);
      if (SolutionStep == 0)
        SolutionStep = VERSTECKTE_SUCHEN(-1, 2, 0, false);
      if (SolutionStep == 0)
        SolutionStep = GRID_ANALYSE(32, 0);
      // mAbbruch skips the costlier techniques; while it is set, only the cheap ones without this
      // check still run.
      if (SolutionStep == 0 && !mAbbruch)
        SolutionStep = COLORING_CHAIN(3, 0);
      if (SolutionStep == 0 && !mAbbruch)
        SolutionStep = FindStrongLinkPatterns(0);
      // Techniques gated by MitLoesung run only when that flag is set.
      if (SolutionStep == 0 && !mAbbruch && MitLoesung)
        SolutionStep = FindAvoidableRectangle(12, 0);
      if (SolutionStep == 0)
      {
        if (mLevel < 6 && bMitDiabolischAbbruch) return false;
      }
      if (SolutionStep == 0 && !mAbbruch && MitLoesung) SolutionStep = SolveBivalueUniversalGrave(123, 0);
      // These larger naked and hidden sets are tried only for boards with more than 8 digits.
      if (SolutionStep == 0 && gridSize > 8)
        SolutionStep = NACKTE_SUCHEN(-1, 4, 0);
      if (SolutionStep == 0 && gridSize > 8)
        SolutionStep = VERSTECKTE_SUCHEN(-1, 3, 0, false);
      if (MitLoesung)
      {
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindUniquenessRectangle(45, 0);
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindAvoidableRectangle(3, 0);
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindUniquenessRectangle(46, 0);
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = COLORING_CHAIN(2, 0);
      }
      if (SolutionStep == 0) SolutionStep = XY_WING(0);
      if (SolutionStep == 0) SolutionStep = XYZ_WING(0);

      if (MitLoesung)
      {
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindUniquenessRectangle(50, 0);
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindUniquenessRectangle(51, 0);
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindUniquenessRectangle(52, 0);
        if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindUniquenessRectangle(53, 0);
      }
      if (SolutionStep == 0 && !mAbbruch)
        SolutionStep = W_WING(0);
      if (MitLoesung && SolutionStep == 0 && !mAbbruch)
        SolutionStep = FindUniquenessRectangle(55, 0);
      if (SolutionStep == 0 && !mAbbruch)
        SolutionStep = GRID_ANALYSE(56, 0);
      if (SolutionStep == 0 && !mAbbruch)
        SolutionStep = FINNED_X_WING(0);
      if (SolutionStep == 0 && !mAbbruch)
        SolutionStep = WXYZ_WING(0);
      if (SolutionStep == 0 && !mAbbruch)
        SolutionStep = MULTIVALUE_X_WING(0);
      if (SolutionStep == 0)
      {
        if (mLevel < 7 && bMitDiabolischAbbruch) return false;
      }
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = COLORING_CHAIN(5, 0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = GRID_ANALYSE(63, 0);
      if (MitLoesung && SolutionStep == 0 && !mAbbruch)
        SolutionStep = BUG_LITE(0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = COLORING(67, 0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = COLORING(68, 0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = M_WING(0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = AlmostPairElimination(0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = AlmostTripleElimination(0);
      // An abort request ends the search between the expensive techniques, unless a step was
      // already found. It is checked again before each later group.
      if (mAbbruch && SolutionStep == 0) return false;
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = COLORING_CHAIN(7, 0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = COLORING_CHAIN(9, 0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = COLORING(86, 0);
      if (SolutionStep == 0)
      {
        if (mLevel < 8 && bMitDiabolischAbbruch) return false;
      }
      if (mAbbruch && SolutionStep == 0) return false;
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = GRID_ANALYSE(90, 0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindAlsPairs(0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindThreeAlsPattern(0);
      if (mAbbruch && SolutionStep == 0) return false;
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = SolveSueDeCoq(0);
      if (mAbbruch && SolutionStep == 0) return false;
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = FindColorContradiction(0);
      // From here on, bMitDiabolischAbbruch stops the search whatever mLevel is.
      if (SolutionStep == 0 && bMitDiabolischAbbruch) return false;
      if (mAbbruch && SolutionStep == 0) return false;
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = GRID_ANALYSE(108, 0);
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = FRANKEN_MUTANT_FISH(109, 0);
      if (SolutionStep == 0 && bMitDiabolischAbbruch) return false;
      if (SolutionStep == 0 && !mAbbruch) SolutionStep = FRANKEN_MUTANT_FISH(110, 0);
      if (SolutionStep == 0 && bMitDiabolischAbbruch) return false;
      // Trial and error is the last resort and runs only when the step is to be carried out.
      if (bMitLoesungAusfuehren && !mAbbruch && SolutionStep == 0)
        SolutionStep = TRIAL_U_ERROR();
      if (SolutionStep > 0 && !bMitLoesungAusfuehren)
        fSUD_MERKER(ref iMerkZelle, false);
      return SolutionStep > 0;
    }
    /// <summary>
    /// These three count a digit's candidate cells in the row, column or block of cell iIndex; see
    /// fKANDI_ANZ_AUS_ZSBD.
    /// </summary>
    public int fKANDI_ANZ_AUS_ZEILE(int iIndex, int iKandidatenNr)
    {
      return fKANDI_ANZ_AUS_ZSBD(mZeilenIndex[mTabsZeile[iIndex]], iKandidatenNr);
    }
    public int fKANDI_ANZ_AUS_SPALTE(int iIndex, int iKandidatenNr)
    {
      return fKANDI_ANZ_AUS_ZSBD(mSpaltenIndex[mTabsSpalt[iIndex]], iKandidatenNr);
    }
    public int fKANDI_ANZ_AUS_BLOCK(int iIndex, int iKandidatenNr)
    {
      return fKANDI_ANZ_AUS_ZSBD(mBlockIndex[mTabsBlock[iIndex]], iKandidatenNr);
    }
    /// <summary>
    /// Returns 0 as soon as any cell of the region already holds the digit; otherwise it returns
    /// how many cells still have it as a candidate. So 1 means the digit has only one place left in
    /// the region.
    /// </summary>
    private int fKANDI_ANZ_AUS_ZSBD(int[] iRegionZSBD, int iKandidatenNr)
    {
      int iKand_ANZ = 0;
      foreach (int iIX in iRegionZSBD)
      {
        if (Zelle[iIX].Wert == iKandidatenNr)
          return 0;
        if (Zelle[iIX].fIstKandidatInZelle(iKandidatenNr))
          iKand_ANZ++;
      }
      return iKand_ANZ;
    }
    /// <summary>
    /// Checks the row, column and block of the cell in one loop, but not its colour block.
    /// </summary>
    public bool WERT_IN_ZSBD(int iIndex, int iNr)
    {
      int i;
      int iZeilenIndex = mTabsZeile[iIndex];
      int iSpaltenIndex = mTabsSpalt[iIndex];
      int iBlockIndex = mTabsBlock[iIndex];
      for (i = 0; i < gridSize; i++)
      {
        if (Zelle[mZeilenIndex[iZeilenIndex][i]].Wert == iNr) return true;
        if (Zelle[mSpaltenIndex[iSpaltenIndex][i]].Wert == iNr) return true;
        if (Zelle[mBlockIndex[iBlockIndex][i]].Wert == iNr) return true;
      }
      return false;
    }
    public bool WERT_IN_ZEILE(int iIndex, int iNr)
    {
      int i;
      int iZeilenIndex = mTabsZeile[iIndex];
      for (i = 0; i < gridSize; i++)
      {
        if (Zelle[mZeilenIndex[iZeilenIndex][i]].Wert == iNr)
          return true;
      }
      return false;
    }
    public bool WERT_IN_SPALTE(int iIndex, int iNr)
    {
      int i;
      int iSpaltenIndex = mTabsSpalt[iIndex];
      for (i = 0; i < gridSize; i++)
      {
        if (Zelle[mSpaltenIndex[iSpaltenIndex][i]].Wert == iNr)
          return true;
      }
      return false;
    }
    public bool WERT_IN_BLOCK(int iIndex, int iNr)
    {
      int i;
      int iBlockIndex = mTabsBlock[iIndex];
      for (i = 0; i < gridSize; i++)
      {
        if (Zelle[mBlockIndex[iBlockIndex][i]].Wert == iNr)
          return true;
      }
      return false;
    }
    private bool fWERT_IN_REGION(int[] iRegion, int iNr)
    {
      foreach (int iIndex in iRegion)
      {
        if (Zelle[iIndex].Wert == iNr)
          return true;
      }
      return false;
    }
    /// <summary>
    /// Returns the indices of all cells that have digit iNr as a candidate. As a side effect,
    /// FCfarbe is cleared on every cell, including cells that are not returned.
    /// </summary>
    private int[] fALL_IX_MIT_KANDIDAT(int iNr)
    {
      int[] iIX_mitKandiNr = new int[cellCount];
      int[] iResult = new int[0];
      int i = 0;
      for (int j = 0; j < cellCount; j++)
      {
        Zelle[j].FCfarbe = 0;
        if (Zelle[j].fIstKandidatInZelle(iNr))
          iIX_mitKandiNr[i++] = j;
      }
      iResult = new int[i];
      Array.Copy(iIX_mitKandiNr, iResult, i);
      iIX_mitKandiNr = null;
      return iResult;
    }
    /// <summary>
    /// Collects cells with exactly two candidates where neither digit has a count of 1 in the
    /// cell's row, column or block; a count of 0, which means the digit is placed, passes. FCfarbe
    /// is cleared on every cell.
    /// </summary>
    private int[] fALL_IX_MIT_KANDIDATENPAAR()
    {
      int[] iResult;
      ArrayList mergeList = new ArrayList();
      for (int i = 0; i < cellCount; i++)
      {
        Zelle[i].FCfarbe = 0;
        if (NumDigits[Zelle[i].Kandidaten] == 2)
        {
          int aK1 = Zelle[i].KandidatNr(1);
          int aK2 = Zelle[i].KandidatNr(2);
          if (
            fKANDI_ANZ_AUS_ZEILE(i, aK1) != 1 &&
            fKANDI_ANZ_AUS_SPALTE(i, aK1) != 1 &&
            fKANDI_ANZ_AUS_BLOCK(i, aK1) != 1 &&
            fKANDI_ANZ_AUS_ZEILE(i, aK2) != 1 &&
            fKANDI_ANZ_AUS_SPALTE(i, aK2) != 1 &&
            fKANDI_ANZ_AUS_BLOCK(i, aK2) != 1
            )
            mergeList.Add(i);
        }
      }
      //ArrayList zu int[]
      iResult = fArrayList_ZU_int(mergeList);
      return iResult;
    }
    /// <summary>
    /// Collects cells where iKandidatenNr can be deleted and where at least one of their regions
    /// has exactly two cells with that digit.
    /// </summary>
    private int[] fALL_IX_MIT_ZELLENPAAR(int iKandidatenNr)
    {
      ArrayList maIX_mZPaar_mKandi = new ArrayList();
      for (int i = 0; i < cellCount; i++)
        if (Zelle[i].fIstKandidatLoeschbar(iKandidatenNr))
          if (
            fKANDI_ANZ_AUS_ZEILE(i, iKandidatenNr) == 2 ||
            fKANDI_ANZ_AUS_SPALTE(i, iKandidatenNr) == 2 ||
            fKANDI_ANZ_AUS_BLOCK(i, iKandidatenNr) == 2
            )
            maIX_mZPaar_mKandi.Add(i);
      //ArrayList zu int[]
      return fArrayList_ZU_int(maIX_mZPaar_mKandi);
    }
    private int[] fArrayList_ZU_int(ArrayList alWerte)
    {
      int i;
      int[] iWerte = new int[alWerte.Count];
      for (i = 0; i < alWerte.Count; i++) { iWerte[i] = Convert.ToInt32(alWerte[i]); }
      return iWerte;
    }
    /// <summary>
    /// Both lists come from one scan in index order, which is trimmed to the number found; an empty
    /// board part gives an empty array.
    /// </summary>
    public int[] ALL_IX_MIT_GELOEST()
    {
      int[] IX = new int[cellCount];
      int[] bIX = new int[0];
      int k = 0;
      for (int i = 0; i < cellCount; i++)
        if (Zelle[i].Wert > 0)
          IX[k++] = i;
      bIX = new int[k];
      Array.Copy(IX, bIX, k);
      IX = null;
      return bIX;
    }
    public int[] ALL_IX_MIT_UNGELOEST()
    {
      int[] IX = new int[cellCount];
      int[] bIX = new int[0];
      int k = 0;
      for (int i = 0; i < cellCount; i++)
        if (Zelle[i].Wert == 0)
          IX[k++] = i;
      bIX = new int[k];
      Array.Copy(IX, bIX, k);
      IX = null;
      return bIX;
    }
    /// <summary>
    /// With bAlleZellen set, the stored region array itself is returned, so a caller that writes
    /// into it changes the region table. Otherwise a new array holds only the open cells of the
    /// region.
    /// </summary>
    private int[] fALL_IX_AUS_ZSBD(int iVergleichsIndex, int[][] iSuchIndex, bool bAlleZellen)
    {
      int k = 0;
      int[] j = new int[gridSize];
      int[] iResultIndex = new int[gridSize];
      if (bAlleZellen)
      {
        iResultIndex = iSuchIndex[iVergleichsIndex];
      }
      else
      {
        for (int i = 0; i < gridSize; i++)
        {
          if (Zelle[iSuchIndex[iVergleichsIndex][i]].Wert == 0)
          {
            j[k++] = iSuchIndex[iVergleichsIndex][i];
          }
        }
        iResultIndex = new int[k];
        Array.Copy(j, iResultIndex, k);
      }
      j = null;
      return iResultIndex;
    }
    public int[] ALL_IX_AUS_ZEILE(int iIndex, bool bAlleZellen)
    {
      int iVergleichsIndex = mTabsZeile[iIndex];
      return fALL_IX_AUS_ZSBD(iVergleichsIndex, mZeilenIndex, bAlleZellen);
    }
    public int[] ALL_IX_AUS_SPALTE(int iIndex, bool bAlleZellen)
    {
      int iVergleichsIndex = mTabsSpalt[iIndex];
      return fALL_IX_AUS_ZSBD(iVergleichsIndex, mSpaltenIndex, bAlleZellen);
    }
    public int[] ALL_IX_AUS_BLOCK(int iIndex, bool bAlleZellen)
    {
      int iVergleichsIndex = mTabsBlock[iIndex];
      return fALL_IX_AUS_ZSBD(iVergleichsIndex, mBlockIndex, bAlleZellen);
    }
    public int[] ALL_IX_AUS_FARBBLOCK(int iIndex, bool bAlleZellen)
    {
      int iVergleichsIndex = mTabsFarbB[iIndex];
      return fALL_IX_AUS_ZSBD(iVergleichsIndex, mFarbBlIndex, bAlleZellen);
    }
    /// <summary>
    /// These three return the union of two regions of the cell with duplicates removed; the cell
    /// itself is included.
    /// </summary>
    public int[] ALL_IX_AUS_ZEILE_BLOCK(int iIndex)
    {
      return fHOLE_IX_AUS_ZSB(mZeilenIndex[mTabsZeile[iIndex]], mBlockIndex[mTabsBlock[iIndex]]);
    }
    public int[] ALL_IX_AUS_SPALTE_BLOCK(int iIndex)
    {
      return fHOLE_IX_AUS_ZSB(mSpaltenIndex[mTabsSpalt[iIndex]], mBlockIndex[mTabsBlock[iIndex]]);
    }
    public int[] ALL_IX_AUS_ZEILE_SPALTE(int iIndex)
    {
      return fHOLE_IX_AUS_ZSB(mZeilenIndex[mTabsZeile[iIndex]], mSpaltenIndex[mTabsSpalt[iIndex]]);
    }
    /// <summary>
    /// Returns the cell together with all cells that share its row, column, block or colour block.
    /// For 9 x 9 this gives 9 + 8 + 4 + 4 = 25 cells. A negative index gives an empty array.
    /// </summary>
    public int[] fALL_IX_FUER_ZELLE(int iIndex)
    {
      int[] iRes = new int[0];
      if (iIndex > -1)
      {
        int i;
        int ii = 0;
        int iZeilenIndex = mTabsZeile[iIndex];
        int iSpaltenIndex = mTabsSpalt[iIndex];
        int iBlockIndex = mTabsBlock[iIndex];
        int iFarbBlockIndex = mTabsFarbB[iIndex];
        // Room for four regions including overlaps; fHOLE_IX_AUS_ZSB then removes the duplicates.
        iRes = new int[gridSize + gridSize + gridSize + gridSize];
        for (i = 0; i < gridSize; i++)
        {
          iRes[ii++] = mZeilenIndex[iZeilenIndex][i];
          iRes[ii++] = mSpaltenIndex[iSpaltenIndex][i];
          iRes[ii++] = mBlockIndex[iBlockIndex][i];
          iRes[ii++] = mFarbBlIndex[iFarbBlockIndex][i];
        }
        return fHOLE_IX_AUS_ZSB(iRes);
      }
      else
        return iRes;
    }
    /// <summary>
    /// The result follows Hashtable enumeration order, which is not index order; callers must not
    /// rely on sorting.
    /// </summary>
    private int[] fHOLE_IX_AUS_ZSB(int[] iInd)
    {
      //doppelte Indexeinträge in Array eliminieren mit Hashtable
      Hashtable iHash = new Hashtable();
      int[] iResInd;
      int i;
      IDictionaryEnumerator Enumerator;
      for (i = 0; i < iInd.Length; i++)
        iHash[iInd[i]] = iInd[i];
      iResInd = new int[iHash.Count];
      Enumerator = iHash.GetEnumerator();
      int ResIndex = 0;
      while (Enumerator.MoveNext())
        iResInd[ResIndex++] = Convert.ToInt32(Enumerator.Value);
      iHash = null;
      return iResInd;
    }
    private int[] fHOLE_IX_AUS_ZSB(int[] iInd1, int[] iInd2)
    {
      //doppelte Indexeinträge in Array eliminieren mit Hashtable
      Hashtable iHash = new Hashtable();
      int[] iResInd;
      int i;
      IDictionaryEnumerator Enumerator;
      for (i = 0; i < iInd1.Length; i++)
        iHash[iInd1[i]] = iInd1[i];
      for (i = 0; i < iInd2.Length; i++)
        iHash[iInd2[i]] = iInd2[i];
      iResInd = new int[iHash.Count];
      Enumerator = iHash.GetEnumerator();
      int iResIndex = 0;
      while (Enumerator.MoveNext())
        iResInd[iResIndex++] = Convert.ToInt32(Enumerator.Value);
      iHash = null;
      return iResInd;
    }
    private int[] fHOLE_IX_AUS_ZSB(int[] iInd1, int[] iInd2, int[] iInd3)
    {
      //doppelte Indexeinträge in Array eliminieren
      Hashtable iHash = new Hashtable();
      int[] iResInd;
      int i;
      IDictionaryEnumerator Enumerator;
      for (i = 0; i < iInd1.Length; i++)
        iHash[iInd1[i]] = iInd1[i];
      for (i = 0; i < iInd2.Length; i++)
        iHash[iInd2[i]] = iInd2[i];
      for (i = 0; i < iInd3.Length; i++)
        iHash[iInd3[i]] = iInd3[i];
      //Aus Hashtable in int[] umschreiben
      iResInd = new int[iHash.Count];
      Enumerator = iHash.GetEnumerator();
      int iResIndex = 0;
      while (Enumerator.MoveNext())
        iResInd[iResIndex++] = Convert.ToInt32(Enumerator.Value);
      return iResInd;
    }
    /// <summary>
    /// Deletes the value of every placed cell from all its neighbours; open cells return at once
    /// from LOESCHE_UNMOEGL_KANDIDATEN.
    /// </summary>
    public void LOESCHE_ALLE_UNMOEGL_KANDIDATEN()
    {
      for (int i = 0; i < cellCount; i++) LOESCHE_UNMOEGL_KANDIDATEN(i);
    }
    /// <summary>
    /// Returns the summed results of fLoeschKandidatInZelle over the cell's row, column, block and
    /// colour block, or 0 for an open cell.
    /// </summary>
    public int LOESCHE_UNMOEGL_KANDIDATEN(int iIndex)
    {
      int iKandiWert = Zelle[iIndex].Wert;
      int iErgebnis = 0;

      if (iKandiWert == 0) return 0;
      int iZeilenIndex = mTabsZeile[iIndex];
      int iSpaltenIndex = mTabsSpalt[iIndex];
      int iBlockIndex = mTabsBlock[iIndex];
      int iFarbBlockIndex = mTabsFarbB[iIndex];
      for (int i = 0; i < gridSize; i++)
      {
        iErgebnis += Zelle[mZeilenIndex[iZeilenIndex][i]].fLoeschKandidatInZelle(iKandiWert, false, false);
        iErgebnis += Zelle[mSpaltenIndex[iSpaltenIndex][i]].fLoeschKandidatInZelle(iKandiWert, false, false);
        iErgebnis += Zelle[mBlockIndex[iBlockIndex][i]].fLoeschKandidatInZelle(iKandiWert, false, false);
        // The colour block is pruned like the other regions, so here a value also excludes itself
        // from all cells at the same position in other blocks.
        iErgebnis += Zelle[mFarbBlIndex[iFarbBlockIndex][i]].fLoeschKandidatInZelle(iKandiWert, false, false);
      }
      return iErgebnis;
    }
    /// <summary>
    /// Only deletions allowed by fIstKandidatLoeschbar are done, and each is recorded with
    /// ZM_ERGAENZEN before the candidate is removed.
    /// </summary>
    private int fLOESCHE_KANDIDAT(int iLoeschIndex, int iLöschKandiNr)
    //löscht einen Kandidaten aus einer Zelle
    {
      int iErgebnis = 0;
      if (Zelle[iLoeschIndex].fIstKandidatLoeschbar(iLöschKandiNr))
      {
        ZM_ERGAENZEN(iLöschKandiNr, -1, iLoeschIndex);
        iErgebnis += Zelle[iLoeschIndex].fLoeschKandidatInZelle(iLöschKandiNr, true, true);
      }
      return iErgebnis;
    }
    /// <summary>
    /// Cells with a colour (FCfarbe not 0) are skipped, so cells coloured by a technique keep the
    /// candidate.
    /// </summary>
    private int fLOESCHE_KANDIDAT_IN_REGION(int iLöschKandiNr, int[] iLöschRegion)
    {
      //löscht aus vorgegebenem Suchindex
      int iErgebnis = 0;
      foreach (int iLoeschIndex in iLöschRegion)
        if (Zelle[iLoeschIndex].FCfarbe == 0)
        {
          iErgebnis += fLOESCHE_KANDIDAT(iLoeschIndex, iLöschKandiNr);
        }
      return iErgebnis;
    }
    /// <summary>
    /// Fills each open cell of the block with a random candidate and prunes its neighbours at once,
    /// so later cells in the block draw only from what is left.
    /// </summary>
    public void SETZE_BLOCK_MIT_KANDI(int iIndex)
    {
      foreach (int i in mBlockIndex[mTabsBlock[iIndex]])
      {
        if (Zelle[i].Wert == 0)
        {
          // rand.Next(1, n + 1) yields 1..n, a position among the cell's candidates that
          // KandidatNr turns into a digit.
          int su = rand.Next(1, NumDigits[Zelle[i].Kandidaten] + 1);
          Zelle[i].Wert = Zelle[i].KandidatNr(su);
          LOESCHE_UNMOEGL_KANDIDATEN(i);
        }
      }
    }
    /// <summary>
    /// Needs the step recorder and iCCCmerk from the constructor. Call it with 0 first to take the
    /// snapshot; each later call records the current step and restores that snapshot. It returns
    /// true once the recorder holds iMaxSchritt steps.
    /// </summary>
    public bool CCCs_SCHRITT_SPEICHERN(int iMaxSchritt)
    {
      int i;
      if (iMaxSchritt == 0)//Initialisierung
      {
        for (i = 0; i < cellCount; i++)
        {
          // Packing example: value 7 on a 9 x 9 board is stored as 7 << 9 = 3584. Open-cell masks
          // stay below 512, so shifting back right gives 0 for them.
          int iMerkWert = Zelle[i].Wert;
          if (iMerkWert == 0)
            iCCCmerk[i] = Zelle[i].Kandidaten;
          else
            iCCCmerk[i] = iMerkWert << gridSize;
          Zelle[i].FCfarbe = 0;
          Zelle[i].UCfarbe = string.Empty;
        }
      }
      else
      {
        // A step is stored only while the limit is not reached and the current step recorded at
        // least one index in ZM_INDEX.
        if (stepRecorder.SchrittNr < iMaxSchritt && ZM_INDEX.Length > 0)
        {
          bool bWiederholung = false;
          // Compares against stored steps from iMaxSchritt - MaxVorgabe up to the current one by
          // candidate, last index, number of indices and info text. A step matching all four is
          // treated as a repeat and not added.
          for (int j = iMaxSchritt - MaxVorgabe; j <= stepRecorder.SchrittNr; j++)
          {
            if (ZM_KANDIDAT == stepRecorder.SCHRITT(j).ZM_KANDIDAT &&
                ZM_INDEX_LETZTER == stepRecorder.SCHRITT(j).ZM_INDEX_LETZTER &&
                ZM_INDEX.Length == stepRecorder.SCHRITT(j).ZM_INDEX.Length &&
                ZM_INFO == stepRecorder.SCHRITT(j).ZM_INFO)
            {
              bWiederholung = true;
              break;
            }
          }
          if (!bWiederholung) stepRecorder.SchrittHinzufuegen(this);
        }
        for (i = 0; i < cellCount; i++)
        {
          // Restores the snapshot: the shift gives back the value, and only open cells get their
          // candidate mask back.
          Zelle[i].Wert = iCCCmerk[i] >> gridSize;
          if (Zelle[i].Wert == 0)
            Zelle[i].Kandidaten = iCCCmerk[i];
          Zelle[i].FCfarbe = 0;
        }
        // Clears the recorded indices so the next step starts with an empty list.
        ZM_INDEX = new int[0];
      }
      // Lets the form handle pending input during long step recordings; not on the rating
      // thread's copy "CT", whose pumping would run beside the form's own and crash Mono's drawing.
      if (mName != "CT") Application.DoEvents(); //anstehende Eingaben der Oberfläche verarbeiten
      return (stepRecorder.SchrittNr == iMaxSchritt);
    }

    private int fCROSS_OVER_ELIMINIEREN(int iIndex1, int iIndex2, int iNr)
    {
      int iErgebnis = 0;

      return iErgebnis;
    }
  }
}

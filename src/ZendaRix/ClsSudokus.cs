using System;
using System.Windows.Forms;

namespace ZendaRix {
    /// <summary>
    /// Signature for plain events, such as the double click that UcSudoku passes on.
    /// </summary>
    public delegate void Eventer(object sender, EventArgs e);
}

/*
 * Four modes, each pairing horizontal or vertical orientation with a starting edge.
 */
using System.Windows.Forms;

#pragma warning disable 1591

namespace de.belderio.HORST.UserControls
{
  enum ThumbMode
  {
    HorzLeft,
    HorzRight,
    VertTop,
    VertBottom
  }
}

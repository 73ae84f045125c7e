/*
 * Message box button sets and icons; button values stay below 0x10 and icon values are multiples
 * of 0x10, so one of each can be OR-combined.
 */
#pragma warning disable 1591

namespace de.belderio.HORST.Controls.General
{
  public enum KMessageBoxButtons
  {
    OK = 0,
    OKCancel = 1,
    YesNoCancel = 3,
    YesNo = 4
  }
  
  public enum KMessageBoxIcon
  {
    None = 0,
    Error = 0x10,
    Question = 0x20,
    Warning = 0x30,
    Information = 0x40
  }

}

/*
 * Passes a property name and its string values to FormatChanged subscribers, who are notified
 * through IFormatChanged's event.
 */
using System;


namespace de.belderio.IMedia.ImageFormat 
{
  // Interface for external applications to be informed about changes in the 
  // video format
  //
  public class FormatChangedEventArgs : EventArgs
  {
    public readonly string propertyName;
    public readonly string[] values = new string[0];
    public FormatChangedEventArgs(string propertyName, string[] values)
    {
      this.propertyName = propertyName;
      // Copying element by element gives the args their own array, so later edits to the caller's
      // array don't show here.
      Array.Resize(ref this.values, values.Length);
      for (int i=0; i<values.Length; i++)
        this.values[i] = values[i];
    }
  }

  public delegate void FormatChangedEventHandler(object sender, FormatChangedEventArgs args);

  public interface IFormatChanged
  {
    event FormatChangedEventHandler FormatChanged;
  }


}

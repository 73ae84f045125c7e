/*
 * Lets an implementer hand out a Windows Forms control for preview.
 */
using System.Windows.Forms;

namespace de.belderio.HORST
{
  public interface IPreviewPanel
  {
    Control PreviewControl { get; }
  }
  }

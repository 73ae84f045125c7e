using de.belderio.VideoLibrary.Controls;
using System.ComponentModel;

namespace de.belderio.VideoLibrary.Source.WDM.Controls {
    [ToolboxItem(true)]
    public class DX1Component : FilterComponent { // this class is necessary for the ODM
        /// <summary>
        /// Each call returns a new DX1 built with 0; nothing is cached.
        /// </summary>
        public override IFilter CreateFilter() {
            return new DX1(0);
        }
    }
}// namespace de.belderio.VideoLibrary.Source.WDM.Controls

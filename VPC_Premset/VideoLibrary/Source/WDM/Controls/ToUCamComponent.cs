using de.belderio.VideoLibrary.Controls;
using DShow = DirectShowLib;
using System.IO.Ports;
using System.ComponentModel;

namespace de.belderio.VideoLibrary.Source.WDM.Controls {
	[ToolboxItem(true)]
	public class ToUCamComponent : FilterComponent { // this class is necessary for the ODM
        /// <summary>
        /// Always the first video input device, index 0.
        /// </summary>
        public override IFilter CreateFilter() {
            return new ToUCam(0);
        }
    }
}// namespace de.belderio.VideoLibrary.Source.WDM.Controls

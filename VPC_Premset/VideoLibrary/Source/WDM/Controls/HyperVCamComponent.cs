/*
 * Toolbox component that creates a HyperVCam filter for capture device 0 and, outside design mode,
 * points an assigned VideoFormatControl at that filter's capture pin.
 */
using de.belderio.VideoLibrary.Controls;
using System.ComponentModel;

namespace de.belderio.VideoLibrary.Source.WDM.Controls {
    [ToolboxItem(true)]
    public class HyperVCamComponent : FilterComponent { // this class is necessary for the ODM
        private VideoFormatControl vfc;

        public override IFilter CreateFilter() {
            return new HyperVCam(0);
        }

        public VideoFormatControl CaptureFormatControl {
            get {
                return vfc;
            }
            set {
                vfc = value;
                // The pin is bound only when the control is set after Filter exists; a control set
                // earlier keeps its Pin until set again.
                if (!DesignMode && value != null && Filter != null){
                    value.Pin = (Filter as IVideoSource).CapturePin;
                }
            }
        }
    }
}// namespace de.belderio.VideoLibrary.Source.WDM.Controls

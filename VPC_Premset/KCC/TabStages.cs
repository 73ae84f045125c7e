/*
 * Defines tab page selections as eleven single-bit values, so any combination of pages fits in one
 * uint.
 */
using System;

namespace de.belderio.KCC {
        /// <summary>
        /// With this attribute, ToString lists the combined names, for example "showSelectPage,
        /// showColorPage".
        /// </summary>
        [Flags]
        public enum tabPageEnum : uint {
            showSelectPage        = (1 << 0),
            showStandardPage      = (1 << 1),
            showFormatPage        = (1 << 2),
            showColorPage         = (1 << 3),
            showMeasWindowPage    = (1 << 4),
            showReticlesPage      = (1 << 5),
            showParameterPage      = (1 << 6),
            showDiagnosticPage    = (1 << 7),
            showTimePage          = (1 << 8),
            showStatistic         = (1 << 9),
            showLedPage           = (1 << 10)
        }
}

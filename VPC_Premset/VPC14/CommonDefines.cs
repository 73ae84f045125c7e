/*
 * Declares the shared event delegate signatures and enums. Each delegate takes the sender and its
 * own event-args type, and PlugAction names the two plug directions.
 */
namespace de.belderio.VPC14
{
    public delegate void CameraPlugEventHandler(object sender, CameraPlugEventArgs args);

    public delegate void LiveStreamEventHandler(object sender, LiveStreamEventArgs args);

    public enum PlugAction
    {
        PlugIn,
        PlugOut
    }

    public delegate void ReticleChangedEventHandler(object sender, ReticleChangedEventArgs args);

    public delegate void RoaChangedEventHandler(object sender, RoaChangedEventArgs args);

    /// <summary>
    /// Values are single bits from 1 to 0x400, so they combine bitwise; for example, showSelectPage
    /// | showColorPage gives 9.
    /// </summary>
    public enum tabPageEnum
    {
        showSelectPage = 1,
        showStandardPage = 2,
        showFormatPage = 4,
        showColorPage = 8,
        showMeasWindowPage = 0x10,
        showReticlesPage = 0x20,
        showParameterPage = 0x40,
        showDiagnosticPage = 0x80,
        showTimePage = 0x100,
        showStatistic = 0x200,
        showLedPage = 0x400
    }

    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs args);
}

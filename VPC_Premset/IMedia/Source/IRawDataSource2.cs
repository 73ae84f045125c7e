/*
 * Lets a raw data source accept an IRawDataCallback2 for buffer delivery.
 */
namespace de.belderio.IMedia.Source
{
    public interface IRawDataSource2
    {
        int SetCallback(IRawDataCallback2 pCallback);
    }
}

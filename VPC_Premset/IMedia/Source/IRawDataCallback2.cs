using System;


namespace de.belderio.IMedia.Source
{
    /// <summary>
    /// Receives each frame as an unmanaged pointer plus its length, size and codec.
    /// </summary>
    public interface IRawDataCallback2
    {
        /// Client supplies this function for data transfer.
        int RawDataCB(int width,
                      int height,
                      int codec,
                      IntPtr pBuffer,
                      int BufferLen);
    }
}

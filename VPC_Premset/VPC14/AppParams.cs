/*
 * Holds application settings as public fields of one struct. As a value type, each assignment or
 * pass by value copies every field, so changing a copy leaves the original unchanged.
 */
namespace de.belderio.VPC14
{
    public struct AppParams
    {
        public bool startFullScreen;
        public bool autoFilename;
        public int storageFormatIndex;
        public bool mirrorVertical;
        public int loadActionIndex;
        public int loadSizeIndex;
        public int sampleSize;
        public bool slowScan;
        public int jpegQuality;
        public short logLevel;
        public int coolingMode;
        public bool allUsers;
        /// <summary>
        /// tabPageEnum members are separate bits, so this field can hold several pages combined
        /// with bitwise OR.
        /// </summary>
        public tabPageEnum tabPageSelect;
        public string language;

        public string measurementStorageFolder; 
        public string measurementStorageName;
        public string storageFolderRoot;
        public string storageName;
        public bool storageUseTimeStamp;

        public bool signAddCustomText;
        public bool signAddDateAndTime;
        public string signCustomText;
        public bool signOnlyRaw;

        public string profile;


    }
}

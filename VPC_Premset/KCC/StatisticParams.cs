/*
 * Holds the application's settings in one plain value type. It covers language and profile, text
 * and time stamps added to captures, storage folder and naming, where measurements are stored, the
 * selected tab pages, camera options and display flags.
 */
using System;

namespace de.belderio.KCC {
    public struct AppParams {
        public bool    allUsers;
        public string          language;
        public string        profile;
        public int       loadSizeIndex;
        public int      loadActionIndex;

        public bool     signAddCustomText;
        public bool     signAddDateAndTime;
        public string         signCustomText;
        public bool     autoFilename;
        public string         storageFolderRoot;
        public string         storageName;
        public bool     storageUseTimeStamp;
        public int       storageFormatIndex;

        public string         measurementStorageFolder;
        public string         measurementStorageName;
        /// <summary>
        /// This field uses the flag enum, so it can hold several page bits combined with bitwise
        /// OR.
        /// </summary>
        public tabPageEnum tabPageSelect;
        public bool signOnlyRaw;
        public int        coolingMode;
        public bool		 slowScan;
        public int        sampleSize;
        public int        jpegQuality;

        public bool       startFullScreen;
        public bool       mirrorVertical;
        public Int16      logLevel;

    }

}

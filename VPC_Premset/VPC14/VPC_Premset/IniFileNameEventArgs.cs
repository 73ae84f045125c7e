/*
 * Event data carrying one ini file name in a public field.
 */
using System;

namespace de.belderio.VPC14.VPC_Premset
{
    public class IniFileNameEventArgs : EventArgs
    {
        public string iniFileName;

        public IniFileNameEventArgs(string iniFileName)
        {
            this.iniFileName = iniFileName;
        }
    }
}

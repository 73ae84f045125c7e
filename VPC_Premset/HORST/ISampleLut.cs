/*
 * Declares a COM interface, IUnknown-based, whose Dark, Bright, Gamma and Enabled are read-write
 * while GreyMin and GreyMax are read-only.
 */
using System;
using System.Runtime.InteropServices;


namespace de.belderio.HORST
{

  /// <summary>
  /// Interface to access interactive brighntess correction
  /// </summary>
  [Guid ("F3FE7257-79A2-4c37-B2C1-315F160209CD")]
  [InterfaceType (ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISampleLut
  {
    double Dark { get; set; }
    double Bright { get; set; }
    double Gamma { get; set; }
    int Enabled { get; set; }
    int GreyMin { get; }
    int GreyMax { get; }
  }
}

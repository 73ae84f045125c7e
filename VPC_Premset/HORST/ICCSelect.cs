/*
 * COM interface, IUnknown-based, exposing one read-write integer, CcValue.
 */
using System;
using System.Runtime.InteropServices;


namespace de.belderio.HORST
{
  [Guid ("76F5385D-3E5C-4150-89D8-8DD0BBD4852E")]
  [InterfaceType (ComInterfaceType.InterfaceIsIUnknown)]
  public interface ICCSelect
  {
    int CcValue { get; set; }
  }
}

/*
 * Declares the native switch for grid-point nesting, which takes an Int32 flag rather than the
 * Bool type.
 */
using System;
using System.Runtime.InteropServices;

namespace SelroLia.Nesting.NestLib
{
    public class SnapApi
    {
        public SnapApi()
        {
        }



        [DllImport("n64dll.dll", EntryPoint = "NSetEnableGridPointNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetEnableGridPointNesting(Int32 ifGridPointNesting);
    }
}

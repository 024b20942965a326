/*
 * Declares the kernel32 call that reports the enabled processor XState features.
 */
using System.Runtime.InteropServices;

namespace WeldeRia.MK.Ocr {
	internal static class NativeMethods {
		[DllImport( "kernel32.dll" )]
		internal static extern ulong GetEnabledXStateFeatures( );
	}
}

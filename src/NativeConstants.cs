/*
 * Win32 WM_MOUSEACTIVATE message number and its MA_ reply codes, read by the strip controls'
 * WndProc overrides; never instantiated.
 */
using System;

namespace SelveDor
{
	internal sealed class NativeConstants
	{
    internal const UInt32 WM_MOUSEACTIVATE = 0x21;
    internal const UInt32 MA_ACTIVATE = 1;
    internal const UInt32 MA_ACTIVATEANDEAT = 2;
    internal const UInt32 MA_NOACTIVATE = 3;
    internal const UInt32 MA_NOACTIVATEANDEAT = 4;

    private NativeConstants()
		{
		}

	}
}

/*
 * Declares Win32 imports and delegate types used for debugger and window checks. The kernel32 and
 * user32 functions are bound directly. Several imports share the GetProcAddress entry point but
 * return different delegate types, so a caller loads a module with LoadLibrary, looks up an export
 * by name and gets back a delegate it can call. ProcessBasicInformation is laid out sequentially
 * to match the native structure that the QueryBasicInformation delegate fills.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ClientProtection
{
	internal sealed class NativeMethods
	{
		/// <summary>
		/// Access right 0x400, passed as dwDesiredAccess to OpenProcess.
		/// </summary>
		internal const uint ProcessQueryInformation = 1024u;

		/// <summary>
		/// Access right 0x40, also an OpenProcess access flag.
		/// </summary>
		internal const uint ProcessDuplicateHandle = 64u;

		/// <summary>
		/// Passed as bInheritHandle, so child processes do not inherit the opened handle.
		/// </summary>
		internal const int InheritHandleFalse = 0;

		private static bool isChecked;

		[DllImport("kernel32.dll", ExactSpelling = true)]
		internal static extern void SetLastError(uint dwErrCode);

		[DllImport("kernel32.dll", ExactSpelling = true)]
		internal static extern int CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll", ExactSpelling = true)]
		internal static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

		[DllImport("kernel32.dll", ExactSpelling = true)]
		internal static extern uint GetCurrentProcessId();

		/// <summary>
		/// SetLastError = true lets a caller read the failure code with Marshal.GetLastWin32Error
		/// after a zero return.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string lpLibFileName);

		/// <summary>
		/// Each GetProcAddress import binds the same export with a different delegate return type,
		/// and the marshaller wraps the returned function pointer in that delegate. The name is
		/// marshaled as ANSI because GetProcAddress takes only an ANSI export name.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.QueryBasicInformation GetQueryBasicInformation(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.QueryDebugPort GetQueryDebugPort(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.CheckRemoteDebuggerPresentProc GetCheckRemoteDebuggerPresent(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.IsDebuggerPresentProc GetIsDebuggerPresent(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.OutputDebugStringProc GetOutputDebugString(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.EnumWindowsProc GetEnumWindows(IntPtr hModule, string procName);

		/// <summary>
		/// Copies up to cch characters of the window's class name into className and returns the
		/// count copied, or zero on failure.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern int GetClassName(IntPtr wnd, StringBuilder className, int cch);

		/// <summary>
		/// Field order and pointer-sized fields mirror the native structure, so no member may be
		/// reordered, removed or resized.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal sealed class ProcessBasicInformation
		{
			internal IntPtr ExitStatus;

			internal IntPtr PebBaseAddress;

			internal IntPtr AffinityMask;

			internal IntPtr BasePriority;

			internal IntPtr UniqueProcessId;

			internal IntPtr InheritedFromUniqueProcessId;
		}

		/// <summary>
		/// The buffer is a class, so it is passed by reference and filled in place;
		/// ProcessInformationLength must equal its marshaled size.
		/// </summary>
		internal delegate int QueryBasicInformation(IntPtr ProcessHandle, int ProcessInformationClass, NativeMethods.ProcessBasicInformation ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);

		/// <summary>
		/// Same export shape as QueryBasicInformation, but the result is written into a single
		/// uint.
		/// </summary>
		internal delegate int QueryDebugPort(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);

		internal delegate int IsDebuggerPresentProc();

		internal delegate void OutputDebugStringProc([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);

		/// <summary>
		/// On success, returns nonzero and writes nonzero into pbDebuggerPresent when a debugger is
		/// attached to hProcess.
		/// </summary>
		internal delegate int CheckRemoteDebuggerPresentProc(IntPtr hProcess, ref int pbDebuggerPresent);

		/// <summary>
		/// Return nonzero to continue the enumeration and zero to stop it.
		/// </summary>
		internal delegate int WindowCallback(IntPtr wnd, IntPtr lParam);

		internal delegate int EnumWindowsProc(NativeMethods.WindowCallback lpEnumFunc, IntPtr lParam);
	}
}

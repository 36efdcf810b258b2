/*
 * Drives other applications' windows through Win32 calls. It finds a top-level window by its title
 * and a child control by class and text, then posts or sends messages to type keys, click buttons,
 * set text, press the mouse, show, hide or close windows, and read or invoke menu items. Each
 * lookup runs EnumWindows or EnumChildWindows with a callback that writes its answer into private
 * static fields, and the calling method reads those fields once enumeration returns. -99 in those
 * fields means nothing matched. Menu operations first count every item recursively, size an array
 * to that count, then fill it in the same depth-first order and search it by text.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace quatetra
{
	public class winAPI
	{
		/// <summary>
		/// Callback shape for EnumWindows and EnumChildWindows when the lParam is a string. The
		/// text given to the enumeration is marshaled as a native pointer and comes back as Param
		/// in every call. Returning false stops the enumeration.
		/// </summary>
		private delegate bool CallBack(int hwnd, string Param);
		/// <summary>
		/// Same callback shape with an integer lParam, used by GetWindowName to pass the handle it
		/// is looking for.
		/// </summary>
		private delegate bool CallBack2(int hwnd, int Param);
		

		private static int WM_SYSCOMMAND = 0x112;
		private static int SC_KEYMENU = 0xF100;
		private static int WM_COMMAND = 273;
		private static int WM_SETFOCUS = 0x7;
		private static int WM_LBUTTONDOWN = 0x201;
		private static int MK_LBUTTON = 0x1;
		private static int WM_CLOSE = 0x0010;
		private static int WM_SETTEXT = 0xC;
		private static int WM_GETTEXT = 13;
		private static int WM_GETTEXTLENGTH = 14;
		private static int WM_MDICASCADE = 0x227;
		private static int WM_MDITILE = 0x226;
		private static int EM_GETPASSWORDCHAR = 210;
		private static int BM_CLICK = 245;
		private static int BM_SETSTATE = 243;
		private static int SW_MAXIMIZE = 3;
		private static int SW_MINIMIZE = 6;
		private static int SW_HIDE = 0;
		private static int SW_RESTORE = 9;
		private static int SW_SHOWNORMAL = 1;
		private static int SW_SHOW = 5;
		private static int MDITILE_HORIZONTAL = 0x0001;
		private static int MDITILE_SKIPDISABLED = 0x0002;
		private static int WM_KEYDOWN = 256;
		private static int WM_KEYUP = 257;
		private static int WM_CHAR = 258;
		private static int WM_MENUSELECT = 287;
		private static int MB_ICONEXCLAMATION = 48;
		//----MENU-INFORMATION---------------------------------
		// windowmenu flags
		private static int MIIM_TYPE = 16;
        private static int MIIM_STRING = 64;
        private static int MFT_STRING = 0;
		private static int MIIM_ID = 2;
		private static int MIIM_SUBMENU = 4;
		private static int MIIM_FTYPE = 256;
		public const int MIIM_STATE = 1;
		public const int MF_ENABLED = 0;
		public const int MF_GRAYED = 0x1;
		public const int MF_DISABLED = 0x2;
		public const int MF_UNCHECKED = 0;
        public const int MF_CHECKED = 0x8;
        public const int MF_SEPARATOR = 0x800;
		public const int MFS_GRAYED = 0x3;
		public const int MFS_DISABLED = 0x3;
		public const int MFS_CHECKED = 0x8;
		public const int MFS_HILITE = 0x80;
        public const int MFS_ENABLED = 0;
		public const int MFS_UNCHECKED = 0;
		public const int MFT_SEPARATOR = 0x800;
		private static int MF_POPUP = 0x10;
		private static int MF_MENUBARBREAK = 32;
		private static int MF_MOUSESELECT = 0x8000;
		private static int MF_HILITE = 0x80;
		public const int MF_BYCOMMAND = 0;
		public const int MF_BYPOSITION = 1024;
		private static int WM_MENUCOMMAND = 294;
		private static int WM_INITMENUPOPUP = 279;
		private static int WM_INITMENU = 278;

		/// <summary>
		/// Milliseconds since Windows started, returned as a 32-bit value that wraps around.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "timeGetTime")]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        public static extern int timeGetTime();

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowText", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetWindowText(int hwnd, StringBuilder Name, int Len);
        
        /// <summary>
        /// Two overloads bind the same entry point, so the lParam can be a string (returned to
        /// CallBack as Param) or an int (returned to CallBack2).
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "EnumWindows", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int EnumWindows(CallBack x, string y);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "EnumWindows", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int EnumWindows(CallBack2 x, int y);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "EnumChildWindows", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int EnumChildWindows(int hwndParent, CallBack z, string y);
        
                                             
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "BringWindowToTop", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int BringWindowToTop(int hwnd);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetActiveWindow", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int SetActiveWindow(int hwnd);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetClassName", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetClassName(int hwnd, StringBuilder ClassName, int Len);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, string lParam);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, StringBuilder ObjectText);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int PostMessage(int hwnd, int wMsg, int wParam, int lParam);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int PostMessage(int hwnd, int wMsg, uint wParam, uint lParam);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int PostMessage(int hwnd, int wMsg, int wParam, StringBuilder lParam);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int PostMessage(int hwnd, int wMsg, int wParam, string lParam);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int SetForegroundWindow(int hwnd);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "LockSetForegroundWindow", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int LockSetForegroundWindow(uint uLockCode);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetParent", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetParent(int hwnd);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetMenu", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetMenu(int hwnd);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetMenuItemCount", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetMenuItemCount(int hwndMenu);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetMenuItemID", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetMenuItemID(int hwndMenu, int nPos);
        
        /// <summary>
        /// Passing true as the third argument makes the second argument an item position rather
        /// than a command ID.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetMenuItemInfo", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetMenuItemInfo(int hwndMenu, int un, bool b, ref MENUITEMINFO mii);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetSubMenu", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetSubMenu(int hwndMenu, int nPos);
                                         
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int FindWindow(string ClassName, string WindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowWindow", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int ShowWindow(int hwnd, int cmd);
      
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowTextA", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetWindowTextA(int hwnd, StringBuilder Name, int Len);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MessageBox", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int MessageBox(int hwnd, string text, string caption, int type); 

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDlgCtrlID", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetDlgCtrlID(int hwnd);

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetLastError", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        public static extern int GetLastError();
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "VkKeyScan", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int VkKeyScan(char CharToTranslate);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetMenuString", ExactSpelling = false)]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)]
        private static extern int GetMenuString(int hwndMenu, int ID, ref StringBuilder MenuName, int MenuNameLen, int options);
            

		//----MENU STRUCTS-------------------------------------

		struct MENUINFO
		{
			/// <summary>
			/// Each element of the arrays built by the menu methods holds one menu item's data.
			/// </summary>
			public MENUITEMINFO MII;
		}

		/// <summary>
		/// Item record filled by GetMenuItemInfo. fMask selects which fields the call fills in.
		/// </summary>
		struct MENUITEMINFO
		{
			public int cbSize; 
			public int fMask; 
			public int fType; 
			public int fState; 
			public int wID; 
			public int hSubMenu; 
			public int hbmpChecked; 
			public int hbmpUnchecked; 
			public int dwItemData; 
			/// <summary>
			/// The text buffer is marshaled as an ANSI string pointer, which matches the ANSI entry
			/// point that the default character set selects.
			/// </summary>
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
			public string dwTypeData; 
			public int cch; 
		}

        struct MENUITEMINFO_2K_XP {
            public int cbSize;
            public int fMask;
            public int fType;
            public int fState;
            public int wID;
            public int hSubMenu;
            public int hbmpChecked;
            public int hbmpUnchecked;
            public int dwItemData;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            public string dwTypeData;
            public int cch;
        }
		struct MENUITEMINFO_NT {
			public int cbSize;
			public int fMask;
			public int fType;
			public int fState;
			public int wID;
			public int hSubMenu;
			public int hbmpChecked;
			public int hbmpUnchecked;
			public int dwItemData;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
			public string dwTypeData;
			public int cch;
		}


		//----STATIC-VARIABLES---------------------------------

		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        private static string tempObjectText = "";
		/// <summary>
		/// Result slot for getAppHandle. It is reset to -99 before each search and set by
		/// enumFunction to the first matching top-level window. -99 is the not-found value that the
		/// public methods test for.
		/// </summary>
		private static int AppHandle = -99; 
		/// <summary>
		/// Tells enumFunction whether to compare whole titles case-sensitively or to search for a
		/// case-insensitive substring. getAppHandle sets it before every enumeration.
		/// </summary>
		private static bool ExactMatch = false; 
		/// <summary>
		/// Result slot for getChildObjectHandle and enumChildFunction, with -99 meaning no match.
		/// </summary>
		private static int ChildObjectHandle = -99; 
		/// <summary>
		/// Each getChildObjectHandles call replaces this with a fresh 100-slot array. Slots past
		/// the last match stay 0.
		/// </summary>
		private static int[] ChildObjectHandles; 
		/// <summary>
		/// Class name that enumChildFunction requires. It is compared exactly, so case matters.
		/// </summary>
		private static string getChildObjectHandle_ObjectClass = ""; 
		/// <summary>
		/// Text, with ampersands removed, that enumChildFunction requires of a matching control.
		/// </summary>
		private static string getChildObjectHandle_ObjectText = ""; 
		/// <summary>
		/// Next free slot in ChildObjectHandles. It also ends up as the number of handles stored.
		/// </summary>
		private static int indexChildObjectHandles = 0;
		/// <summary>
		/// Accumulator that enumActiveWindows appends to during GetActiveWindows.
		/// </summary>
		public static string activeWindows;
		/// <summary>
		/// Result of GetWindowName. Inside SendKeys, the parameter of the same name hides this
		/// field.
		/// </summary>
		public static string WindowName;
		
		//----METHODS------------------------------------------

        //this method of displaying a message must be here and may not be changed - needed for querying dialog objects
        public static void MsgBox(string Text, string caption) {
			// Owner 0 and style 0 show an ownerless box with only an OK button. The call blocks
			// the calling thread until the box is dismissed.
			MessageBox(0,Text,caption,0);
		}
		
		/// <summary>
		/// Posts WM_COMMAND without waiting for it to be handled. The return value is nonzero when
		/// the message was queued.
		/// </summary>
		public static int PostWM_COMMAND(int hwndMainWindow, int wParam, int lParam) 
		{
			return PostMessage(hwndMainWindow, WM_COMMAND, wParam, lParam);
		}
		
		/// <summary>
		/// Resolves the window by a case-insensitive title substring before posting.
		/// </summary>
		public static int PostMessage(string MainWindowTitle, int Message, int wParam, int lParam) 
		{
			return PostMessage(getAppHandle(MainWindowTitle,false), Message, wParam, lParam);
		}
		
		public static void SendKeys(string WindowName, string KeysToSend)
		{

			//first translate STAF Send Key codes into values that PostMessage will understand

			KeysToSend = KeysToSend.Replace("%DOWN%",		Convert.ToString(Convert.ToChar(540)));
			// Each token becomes one character whose code carries a flag: 500 plus a key value, or
			// 1000 plus one. The send loop below decodes these, so %DOWN% becomes 540 and is later
			// posted as 40. %F1% cannot match inside %F10% because the closing percent sign
			// differs, so the order of these replacements does not change the result.
			KeysToSend = KeysToSend.Replace("%UP%",			Convert.ToString(Convert.ToChar(538)));
			KeysToSend = KeysToSend.Replace("%F1%",			Convert.ToString(Convert.ToChar(612)));
			KeysToSend = KeysToSend.Replace("%F2%",			Convert.ToString(Convert.ToChar(613)));
			KeysToSend = KeysToSend.Replace("%F3%",			Convert.ToString(Convert.ToChar(614)));
			KeysToSend = KeysToSend.Replace("%F4%",			Convert.ToString(Convert.ToChar(615)));
			KeysToSend = KeysToSend.Replace("%F5%",			Convert.ToString(Convert.ToChar(616)));
			KeysToSend = KeysToSend.Replace("%F6%",			Convert.ToString(Convert.ToChar(617)));
			KeysToSend = KeysToSend.Replace("%F7%",			Convert.ToString(Convert.ToChar(618)));
			KeysToSend = KeysToSend.Replace("%F8%",			Convert.ToString(Convert.ToChar(619)));
			KeysToSend = KeysToSend.Replace("%F9%",			Convert.ToString(Convert.ToChar(620)));
			KeysToSend = KeysToSend.Replace("%F10%",		Convert.ToString(Convert.ToChar(621)));
			KeysToSend = KeysToSend.Replace("%F11%",		Convert.ToString(Convert.ToChar(622)));
			KeysToSend = KeysToSend.Replace("%F12%",		Convert.ToString(Convert.ToChar(623)));
			KeysToSend = KeysToSend.Replace("%SPACE%",		Convert.ToString(Convert.ToChar(532)));
			KeysToSend = KeysToSend.Replace("%PRIOR%",		Convert.ToString(Convert.ToChar(533)));
			KeysToSend = KeysToSend.Replace("%NEXT%",		Convert.ToString(Convert.ToChar(534)));
			KeysToSend = KeysToSend.Replace("%END%",		Convert.ToString(Convert.ToChar(535)));
			KeysToSend = KeysToSend.Replace("%HOME%",		Convert.ToString(Convert.ToChar(536)));
			KeysToSend = KeysToSend.Replace("%LEFT%",		Convert.ToString(Convert.ToChar(537)));
			KeysToSend = KeysToSend.Replace("%RIGHT%",		Convert.ToString(Convert.ToChar(539)));
			KeysToSend = KeysToSend.Replace("%SELECT%",		Convert.ToString(Convert.ToChar(541)));
			KeysToSend = KeysToSend.Replace("%PRINT%",		Convert.ToString(Convert.ToChar(542)));
			KeysToSend = KeysToSend.Replace("%DELETE%",		Convert.ToString(Convert.ToChar(546)));
			// %ALT% alone uses the 1000 range, which the loop turns into a system-menu key command
			// instead of a key press.
			KeysToSend = KeysToSend.Replace("%ALT%",		Convert.ToString(Convert.ToChar(1018)));
			KeysToSend = KeysToSend.Replace("%CNTL%",		Convert.ToString(Convert.ToChar(517)));
			KeysToSend = KeysToSend.Replace("%HOME%",		Convert.ToString(Convert.ToChar(536)));
			KeysToSend = KeysToSend.Replace("%END%",		Convert.ToString(Convert.ToChar(535)));
			

			//THEN break STAF Send Key codes into arrays

			char[] CharArray_KeysToSend = KeysToSend.ToCharArray();

			// Here the target window title must match exactly, unlike most lookups in this class,
			// which match substrings.
			int appHandle = getAppHandle(WindowName, true);
			// Keys go to the first Edit descendant whose text is empty, because the search text is
			// "". When no such control exists, the top-level window receives the keys instead.
			int tempHandle = getChildObjectHandle(appHandle,"Edit","");
			int SelectWindow_Or_EditControl;
			if (tempHandle == -99) {
				SelectWindow_Or_EditControl = appHandle;
			} else {
				SelectWindow_Or_EditControl = tempHandle;
			}
			
			

			//FINALLY send each value in the key array to the window individually
			
			for (int i = 0; i < CharArray_KeysToSend.Length; i++)
			{
				// Pauses 200 ms before every character, so a 10-character string takes at least
				// two seconds. The messages are posted, so the target handles them later on its
				// own thread.
				System.Threading.Thread.Sleep(200);
				// For codes of 1000 and above, the message posted is WM_SYSCOMMAND with SC_KEYMENU
				// and lParam 0. The reduced value written back into the array is not part of that
				// message.
				if (CharArray_KeysToSend[i] >= 1000)
				{
					CharArray_KeysToSend[i] = Convert.ToChar( Convert.ToInt16(CharArray_KeysToSend[i]-1000));
					PostMessage(SelectWindow_Or_EditControl, WM_SYSCOMMAND, SC_KEYMENU, 0);
				}
				else if (CharArray_KeysToSend[i] >= 500)
				{
					// Codes 500 through 999 lose the 500 offset and go out as the WM_KEYDOWN
					// wParam. A character typed literally in this range is treated the same way.
					CharArray_KeysToSend[i] = Convert.ToChar( Convert.ToInt16(CharArray_KeysToSend[i]-500));
					PostMessage(SelectWindow_Or_EditControl, WM_KEYDOWN, (int)CharArray_KeysToSend[i], 0);
				}
				else
				{
					// Plain characters are translated with VkKeyScan, and its whole return value
					// is posted as wParam with lParam 0. Only WM_KEYDOWN is posted, with no
					// WM_CHAR or WM_KEYUP.
					PostMessage(SelectWindow_Or_EditControl, WM_KEYDOWN, VkKeyScan(CharArray_KeysToSend[i]), 0); 
				}
			}
			
		}
		
		/// <summary>
		/// Finds the window by a partial, case-insensitive title, then scans its menu bar and all
		/// submenus depth-first. The first item whose text equals MenuText exactly (ampersands and
		/// any text after a tab already removed) is invoked by posting WM_COMMAND with its ID.
		/// Returns false when no item matches; true means only that the message was posted.
		/// </summary>
		public static bool SelectMenuItem(string WindowTitle, string MenuText) {
			int hwndWindow;
			int hwndMenu;
			int MenuCount=0;
			hwndWindow = getAppHandle(WindowTitle, false);
			hwndMenu = GetMenu(hwndWindow);
			// Counting comes first so the array can hold every item at every depth. GetMenuInfo
			// then fills it in the same order.
			GetNumberOfMenuItems(hwndMenu,ref MenuCount);
			MENUINFO[] MenuInfoArray = new MENUINFO[MenuCount];
			int index=0;
			GetMenuInfo(hwndMenu,ref MenuInfoArray,ref index);
			for (int i=0;i<MenuInfoArray.Length;i++) {
				// A slot stays null when GetMenuItemInfo threw for an item, because GetMenuInfo
				// then stores nothing and leaves the trailing slots at their defaults.
				if (MenuInfoArray[i].MII.dwTypeData!=null) {
					if (MenuInfoArray[i].MII.dwTypeData.Replace("&","")==MenuText) {
						PostMessage(hwndWindow, WM_COMMAND, MenuInfoArray[i].MII.wID, 0);
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Same search as SelectMenuItem, but an item is invoked only when its fState is exactly 0.
		/// An item that is enabled and checked has fState 8 and is skipped, and the loop can still
		/// pick a later item with the same text.
		/// </summary>
		public static bool SelectMenuIfEnabled(string WindowTitle, string MenuText) {
			int hwndWindow;
			int hwndMenu;
			int MenuCount=0;
			hwndWindow = getAppHandle(WindowTitle, false);
			hwndMenu = GetMenu(hwndWindow);
			GetNumberOfMenuItems(hwndMenu,ref MenuCount);
			MENUINFO[] MenuInfoArray = new MENUINFO[MenuCount];
			int index=0;
			GetMenuInfo(hwndMenu,ref MenuInfoArray,ref index);
			for (int i=0;i<MenuInfoArray.Length;i++) {
				if (MenuInfoArray[i].MII.dwTypeData!=null) {
					if (MenuInfoArray[i].MII.dwTypeData.Replace("&","")==MenuText) {
						if (MenuInfoArray[i].MII.fState==MFS_ENABLED) {
							PostMessage(hwndWindow, WM_COMMAND, MenuInfoArray[i].MII.wID, 0);
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Invokes an item only when fState equals MFS_CHECKED exactly. A checked item (8)
		/// qualifies, but one that is checked and grayed (8 | 3 = 11) or checked and highlighted (8
		/// | 0x80) does not.
		/// </summary>
		public static bool SelectMenuIfChecked(string WindowTitle, string MenuText) {
			int hwndWindow;
			int hwndMenu;
			int MenuCount=0;
			hwndWindow = getAppHandle(WindowTitle, false);
			hwndMenu = GetMenu(hwndWindow);
			GetNumberOfMenuItems(hwndMenu,ref MenuCount);
			MENUINFO[] MenuInfoArray = new MENUINFO[MenuCount];
			int index=0;
			GetMenuInfo(hwndMenu,ref MenuInfoArray,ref index);
			for (int i=0;i<MenuInfoArray.Length;i++) {
				if (MenuInfoArray[i].MII.dwTypeData!=null) {
					if (MenuInfoArray[i].MII.dwTypeData.Replace("&","")==MenuText) {
						if (MenuInfoArray[i].MII.fState==MFS_CHECKED) {
							PostMessage(hwndWindow, WM_COMMAND, MenuInfoArray[i].MII.wID, 0);
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Sends the menu init messages before reading states, so the application can update enable
		/// and check states first. Returns true if any item with that text has fState 0.
		/// </summary>
		public static bool MenuEnabled(string WindowTitle, string MenuText) {
			int hwndWindow;
			int hwndMenu;
			int MenuCount=0;
			hwndWindow = getAppHandle(WindowTitle, false);
			hwndMenu = GetMenu(hwndWindow);
			GetNumberOfMenuItems(hwndMenu,ref MenuCount);
			// InitMenus runs after counting but before reading, so GetMenuInfo sees the states the
			// application set in response.
			InitMenus(hwndWindow,hwndMenu);
			MENUINFO[] MenuInfoArray = new MENUINFO[MenuCount];
			int index=0;
			GetMenuInfo(hwndMenu,ref MenuInfoArray,ref index);
			for (int i=0;i<MenuInfoArray.Length;i++) {
				if (MenuInfoArray[i].MII.dwTypeData!=null) {
					if (MenuInfoArray[i].MII.dwTypeData.Replace("&","")==MenuText) {
						if (MenuInfoArray[i].MII.fState==MFS_ENABLED) {
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Same flow as MenuEnabled, but tests for fState == 8, with the same exact-equality limits
		/// as SelectMenuIfChecked.
		/// </summary>
		public static bool MenuChecked(string WindowTitle, string MenuText) {
			int hwndWindow;
			int hwndMenu;
			int MenuCount=0;
			hwndWindow = getAppHandle(WindowTitle, false);
			hwndMenu = GetMenu(hwndWindow);
			GetNumberOfMenuItems(hwndMenu,ref MenuCount);
			InitMenus(hwndWindow,hwndMenu);
			MENUINFO[] MenuInfoArray = new MENUINFO[MenuCount];
			int index=0;
			GetMenuInfo(hwndMenu,ref MenuInfoArray,ref index);
			for (int i=0;i<MenuInfoArray.Length;i++) {
				if (MenuInfoArray[i].MII.dwTypeData!=null) {
					if (MenuInfoArray[i].MII.dwTypeData.Replace("&","")==MenuText) {
						if (MenuInfoArray[i].MII.fState==MFS_CHECKED) {
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Joins the texts of all menu items in depth-first order with '&gt;&gt;'. A File menu
		/// holding Open and Save gives File&gt;&gt;Open&gt;&gt;Save. An item whose text comes back
		/// empty adds nothing while ret is still empty, but adds an empty entry (a trailing
		/// '&gt;&gt;') afterwards.
		/// </summary>
		public static string ListMenuItems(string WindowTitle) {
			int hwndWindow;
			int hwndMenu;
			int MenuCount=0;
			hwndWindow = getAppHandle(WindowTitle, false);
			hwndMenu = GetMenu(hwndWindow);
			GetNumberOfMenuItems(hwndMenu,ref MenuCount);
			MENUINFO[] MenuInfoArray = new MENUINFO[MenuCount];
			int index=0;
			GetMenuInfo(hwndMenu,ref MenuInfoArray,ref index);
			string ret="";
			for (int i=0;i<MenuInfoArray.Length;i++) {
				if (MenuInfoArray[i].MII.dwTypeData!=null) {
					if (ret=="") {
						ret += MenuInfoArray[i].MII.dwTypeData;
					} else {
						ret = ret + ">>" + MenuInfoArray[i].MII.dwTypeData;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns true after sending the menu initialization messages to the window found by
		/// partial title.
		/// </summary>
		public static bool InitializeMenuItems(string WindowTitle) {
			int hwndWindow = -99;
			hwndWindow = getAppHandle(WindowTitle, false);
			int hwndMenu=-99;
			hwndMenu = GetMenu(hwndWindow);
			if(hwndWindow==-99 || hwndMenu==-99){
				return false;
			}
			InitMenus(hwndWindow,hwndMenu);
			return true;
		}
		
		/// <summary>
		/// Sends WM_INITMENUPOPUP once for the menu. Then, for each item, it sends WM_INITMENUPOPUP
		/// again (lParam set to the item count) and WM_INITMENU, and recurses into any submenu.
		/// SendMessage waits for the target to handle each message, so a menu with 3 items and no
		/// submenus receives 1 + 3 * 2 = 7 messages.
		/// </summary>
		private static void InitMenus(int hwndWindow, int hwndMenu) {
			SendMessage(hwndWindow, WM_INITMENUPOPUP, hwndMenu, 0);
			int nCount=GetMenuItemCount(hwndMenu);
			for (int i=0;i<nCount;i++){
				SendMessage(hwndWindow, WM_INITMENUPOPUP, hwndMenu, nCount);
				SendMessage(hwndWindow,WM_INITMENU,hwndMenu,0);
				int SubMenu = GetSubMenu(hwndMenu,i);
				if (SubMenu!=0) {
					InitMenus(hwndWindow,SubMenu);
				}
			}
		}
		
		/// <summary>
		/// Adds one per item at this level and recurses into submenus, adding to the caller's
		/// counter. A bar with File (4 items) and Edit (no submenu) gives 2 + 4 = 6.
		/// </summary>
		private static void GetNumberOfMenuItems(int hwndMenu, ref int MenuCount) {
			int nCount=GetMenuItemCount(hwndMenu);
			for (int i=0;i<nCount;i++){
				MenuCount+=1;
				int SubMenu = GetSubMenu(hwndMenu,i);
				if (SubMenu!=0){
					GetNumberOfMenuItems(SubMenu,ref MenuCount);
				}
			}
		}
		
		/// <summary>
		/// Walks the menu in the same order as GetNumberOfMenuItems and stores each item before
		/// descending into its submenu. A parent therefore precedes its children in the array, and
		/// index ends at the number of items stored.
		/// </summary>
		private static void GetMenuInfo(int hwndMenu, ref MENUINFO[] MenuInfoArray, ref int index) {
			int nCount=GetMenuItemCount(hwndMenu);
			// One struct is reused for every item at this level. Each field the call depends on is
			// reset at the start of every iteration.
			MENUITEMINFO menuItemInfo = new MENUITEMINFO();
			for (int i=0;i<nCount;i++){
				// GetMenuItemInfo reads cbSize to know which struct layout it was given.
				menuItemInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(menuItemInfo);
				menuItemInfo.fMask = MIIM_TYPE | MIIM_STATE | MIIM_ID | MIIM_SUBMENU;
				menuItemInfo.fType = MFT_STRING;
				// A 50-space string gives the call a 50-character ANSI buffer, so longer item
				// texts are cut to fit. With ref marshaling, the filled buffer comes back as a new
				// string.
				menuItemInfo.dwTypeData = new String(' ',50);
				menuItemInfo.cch = 50;
				try {
					GetMenuItemInfo(hwndMenu, i, true, ref menuItemInfo);
					// Text after a tab is dropped, so an item shown as Save<TAB>Ctrl+S is stored
					// as Save. A tab at position 0 leaves the text as it is, because the test is >
					// 0.
					int tabPos = menuItemInfo.dwTypeData.IndexOf("\t");
					if (tabPos > 0) {
						menuItemInfo.dwTypeData = menuItemInfo.dwTypeData.Substring(0,tabPos);
					}
					menuItemInfo.dwTypeData = menuItemInfo.dwTypeData.Replace("&","");
					// If the call or the string handling throws, the store is skipped and index
					// stays unchanged. Later items then shift down, and the last slots of the
					// array stay at their defaults.
					MenuInfoArray[index].MII=menuItemInfo;
					index++;
				} catch{};
				// Recursion into the submenu happens even when the item's own info could not be
				// read.
				int SubMenu = GetSubMenu(hwndMenu,i);
				if (SubMenu!=0){
					GetMenuInfo(SubMenu,ref MenuInfoArray,ref index);
				} 	
			}
		}

		
		/// <summary>
		/// Requests the foreground, waits 250 ms, then checks which window holds it. If Windows
		/// refuses the switch, the method returns false.
		/// </summary>
		public static bool ActivateWindow(string WindowName) {
			int hwnd = getAppHandle(WindowName, false);
			SetForegroundWindow(hwnd);
			System.Threading.Thread.Sleep(250);
			if (GetForegroundWindow() == hwnd) { 
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Returning true means only that WM_CLOSE was posted. The window may still prompt or
		/// decline to close.
		/// </summary>
		public static bool CloseWindow(string WindowName) {
			int hwnd = getAppHandle(WindowName, false);
			if (hwnd != -99) { 
				PostMessage(hwnd,WM_CLOSE,0,0);
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Uses SW_RESTORE, the same command as RestoreWindow, so a hidden or minimized window is
		/// shown at its normal size. Returns 0 when a window matched and -1 otherwise.
		/// </summary>
		public static int ShowWindow(string WindowName) {
			int hwnd = getAppHandle(WindowName, false);
			if (hwnd != -99) { 
				ShowWindow(hwnd,SW_RESTORE);
				return 0;
			} else {
				return -1;
			}
		}

		/// <summary>
		/// Hides the first window whose title contains WindowName, ignoring case. Returns 0 if
		/// found and -1 if not.
		/// </summary>
		public static int HideWindow(string WindowName) {
			int hwnd = getAppHandle(WindowName, false);
			if (hwnd != -99) { 
				ShowWindow(hwnd,SW_HIDE);
				return 0;
			} else {
				return -1;
			}
		}

		/// <summary>
		/// Minimizes the first matching window. Same 0 or -1 result as the other window-state
		/// methods.
		/// </summary>
		public static int MinimizeWindow(string WindowName) {
			int hwnd = getAppHandle(WindowName, false);
			if (hwnd != -99) { 
				ShowWindow(hwnd,SW_MINIMIZE);
				return 0;
			} else {
				return -1;
			}
		}

		public static int RestoreWindow(string WindowName) {
			int hwnd = getAppHandle(WindowName, false);
			if (hwnd != -99) { 
				ShowWindow(hwnd,SW_RESTORE);
				return 0;
			} else {
				return -1;
			}
		}

		/// <summary>
		/// True when any top-level window's title matches. With MatchExact false, an empty name
		/// matches whichever window is enumerated first.
		/// </summary>
		public static bool IsWindowRunning(string WindowName, bool MatchExact) {
			int hwnd = getAppHandle(WindowName, MatchExact);
			if (hwnd != -99) { 
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Turns a partial, case-insensitive title into the full title of the first matching
		/// window. The text is read through the ANSI call into a 150-character buffer, and an empty
		/// string is returned when nothing matches.
		/// </summary>
		public static string GetExactWindowName(string PartOfWindowName) {
			System.Text.StringBuilder sbWindowText = new System.Text.StringBuilder(150);
			int hwnd = getAppHandle(PartOfWindowName, false);
			if (hwnd != -99) {
				sbWindowText.EnsureCapacity(150);
				GetWindowTextA(hwnd,sbWindowText,150);
				return sbWindowText.ToString();
			} else { 
				return "";
			}

		}

		/// <summary>
		/// Finds the first Button-class descendant whose text, with ampersands removed, equals
		/// ButtonText, and posts BM_CLICK to it. A button labelled &amp;OK matches "OK" but not
		/// "&amp;OK".
		/// </summary>
		public static bool ButtonClick(string WindowName, string ButtonText) {
			int hwnd = getAppHandle(WindowName, false);
			int ChildHwnd = getChildObjectHandle(hwnd, "Button", ButtonText);
			if (hwnd != -99 && ChildHwnd != -99) { 
				PostMessage(ChildHwnd,BM_CLICK,BM_CLICK,0);
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Same as the two-argument overload, except that the window title can be required to match
		/// exactly.
		/// </summary>
		public static bool ButtonClick(string WindowName, string ButtonText, bool MatchWindowNameExact) {
			int hwnd = getAppHandle(WindowName, MatchWindowNameExact);
			int ChildHwnd = getChildObjectHandle(hwnd, "Button", ButtonText);
			if (hwnd != -99 && ChildHwnd != -99) { 
				PostMessage(ChildHwnd,BM_CLICK,BM_CLICK,0);
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Collects the non-empty texts of up to 100 Static-class descendants of the matched
		/// window, in enumeration order, joined with ';'.
		/// </summary>
		public static string GetDialogText(string WindowName, bool MatchExact) {

			int hwnd = getAppHandle(WindowName, MatchExact);
			
			//get child handles for the Static object in a particular window
			int[] ChildHwnds = getChildObjectHandles(hwnd, "Static");


			System.Text.StringBuilder sbWindowText = new System.Text.StringBuilder(50);
			string ret = "";
			// The loop covers all 100 slots. Unused slots hold 0, whose text reads back empty and
			// is filtered out below.
			for (int i = 0; i < ChildHwnds.Length; i++) {
				// When no window matched, this test fails for every slot and the method returns an
				// empty string.
				if (hwnd != -99 && hwnd > 0) { 
					sbWindowText.EnsureCapacity(150);
					GetWindowTextA(ChildHwnds[i],sbWindowText,150);
					if (sbWindowText.ToString() != "") {
						if (ret == "") {
							ret = sbWindowText.ToString();
						} else {
							
							ret = ret + ";" + sbWindowText.ToString();
						}
					}
				}
			}
			// Replace removes every '??;' in the string, not only the leading one, so
			// '??;Hello;??;x' becomes 'Hello;x'.
			if(ret.StartsWith("??;")){
				ret = ret.Replace("??;","");
			}
			return ret;
		}

		/// <summary>
		/// Same collection as GetDialogText, limited to Button-class descendants and without the
		/// '??;' cleanup.
		/// </summary>
		public static string GetButtonObjectText(string WindowName, bool MatchExact) {
			int hwnd = getAppHandle(WindowName, MatchExact);
			
			//get child handles for the Button objects in a particular window
			int[] ChildHwnds = getChildObjectHandles(hwnd, "Button");


			System.Text.StringBuilder sbWindowText = new System.Text.StringBuilder(50);
			string ret = "";
			for (int i = 0; i < ChildHwnds.Length; i++) {
				if (hwnd != -99 && hwnd > 0) { 
					sbWindowText.EnsureCapacity(150);
					GetWindowTextA(ChildHwnds[i],sbWindowText,150);
					int buttonID = GetDlgCtrlID(ChildHwnds[i]);
					if (sbWindowText.ToString() != "") {
						if (ret == "") {
							ret = sbWindowText.ToString();
						} else {
							
							ret = ret + ";" + sbWindowText.ToString();
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// An empty class makes enumChildObjects accept every descendant, so this joins the texts
		/// of up to 100 controls of any class.
		/// </summary>
		public static string GetControlObjectText(string WindowName, bool MatchExact) {
			int hwnd = getAppHandle(WindowName, MatchExact);
			
			//get child handles for all child objects in a particular window
			int[] ChildHwnds = getChildObjectHandles(hwnd, "");


			System.Text.StringBuilder sbWindowText = new System.Text.StringBuilder(50);
			string ret = "";
			for (int i = 0; i < ChildHwnds.Length; i++) {
				if (hwnd != -99 && hwnd > 0) { 
					sbWindowText.EnsureCapacity(150);
					GetWindowTextA(ChildHwnds[i],sbWindowText,150);

					int buttonID = GetDlgCtrlID(ChildHwnds[i]);
					if (sbWindowText.ToString() != "") {
						if (ret == "") {
							ret = sbWindowText.ToString();
						} else {
							ret = ret + ";" + sbWindowText.ToString();
						}
					}
				}
			}
			return ret;
		}

		
		/// <summary>
		/// Requires an exact window title. It then finds the first descendant of ObjectClass whose
		/// current text (ampersands removed) equals oldObjectText and replaces that text with
		/// WM_SETTEXT, which waits for the control to handle it. Returns 0 on success and -1 when
		/// either lookup fails.
		/// </summary>
		public static int SetObjectText(string WindowName, string ObjectClass, string oldObjectText, string newObjectText) {
			int hwnd = getAppHandle(WindowName, true);
			int ChildHwnd = getChildObjectHandle(hwnd, ObjectClass, oldObjectText);
			if (hwnd != -99 && ChildHwnd != -99) {
				tempObjectText = newObjectText;
				SendMessage(ChildHwnd,WM_SETTEXT,0,newObjectText);
				return 0;
			} else {
				return -1;
			}
		}

		public static int sendMouseLButton(string WindowName, string ObjectClass, string ObjectText, int xPos, int yPos) {
			int hwnd = getAppHandle(WindowName, true);
			int ChildHwnd = getChildObjectHandle(hwnd, ObjectClass, ObjectText);
			if (hwnd != -99 && ChildHwnd != -99) {
				// Packs the client coordinates into lParam, with y in the high 16 bits and x in
				// the low 16. For x 10 and y 20 this gives 20 * 65536 + 10 = 1310730. An x above
				// 65535 spills into the y half.
				int lPos = (yPos << 16) + xPos;
				// Only the button-down message is posted; no WM_LBUTTONUP follows.
				PostMessage(ChildHwnd,WM_LBUTTONDOWN,MK_LBUTTON,lPos);
				return 0;
			} else {
				return -1;
			}
		}
		
		public static int GetWindowHandle(string WindowName, bool MatchExact) {
			return getAppHandle(WindowName, MatchExact);
		}
		
		/// <summary>
		/// Resets the shared result and the match mode, then enumerates top-level windows.
		/// Enumeration is synchronous, so AppHandle holds the callback's answer by the time
		/// EnumWindows returns.
		/// </summary>
		private static int getAppHandle(string WindowTitle, bool MatchExact) {
			AppHandle = -99;
			ExactMatch = MatchExact;
			EnumWindows(new CallBack(enumFunction), WindowTitle);
			return AppHandle;
		}
		
		/// <summary>
		/// Reads up to 150 characters of each window's title and stops at the first match by
		/// returning false. Exact mode compares with ==, so case matters. Partial mode lowercases
		/// both sides and looks for a substring, so an empty Param matches whichever window comes
		/// first.
		/// </summary>
		private static bool enumFunction(int hwnd, string Param) {
			System.Text.StringBuilder sbWindowText = new System.Text.StringBuilder(150,255);		//printing notepad text was causing problems with output.  This fixes it.
			GetWindowText(hwnd,sbWindowText,150);
			string temp = Convert.ToString(sbWindowText);
			if (ExactMatch) { 
				if (temp==Param) {
					AppHandle = hwnd;
					return false;
				} else {
					return true;
				}
			} else {
				if (temp.ToLower().IndexOf(Param.ToLower())>=0) {
					AppHandle = hwnd;
					return false;
				} else {
					return true;
				} 
			}
		}
		
		
		/// <summary>
		/// Enumerates every descendant of hwnd, not only direct children. Returns the first whose
		/// class name equals ObjectClass exactly and whose text matches ObjectText, or -99 if none
		/// does.
		/// </summary>
		private static int getChildObjectHandle(int hwnd, string ObjectClass, string ObjectText)  {
			ChildObjectHandle = -99;
			getChildObjectHandle_ObjectClass = ObjectClass;
			getChildObjectHandle_ObjectText = ObjectText;
			CallBack cbk = new CallBack(enumChildFunction); 
			EnumChildWindows(hwnd, cbk, "");
			return ChildObjectHandle;
		}
		
		private static bool enumChildFunction(int hwnd, string Param) {
			System.Text.StringBuilder sbWindowClass = new System.Text.StringBuilder(150, 255);
			GetClassName(hwnd, sbWindowClass,150);
			
			if (Convert.ToString(sbWindowClass)==getChildObjectHandle_ObjectClass) {
				//append getting text of child handle
				System.Text.StringBuilder sbObjectText = new System.Text.StringBuilder(150,255);
				// WM_GETTEXT is capped at 100 characters including the terminator. A control with
				// longer text is compared on its first 99 characters only, so it can never equal a
				// longer ObjectText.
				SendMessage(hwnd,WM_GETTEXT,100,sbObjectText);
				string childObjectText = Convert.ToString(sbObjectText).Replace("&","");
				if(Param=="Button"){
					childObjectText = childObjectText.Replace("&","");
				}
				
				// An empty ObjectText matches the first control of the class whose text is empty.
				if (childObjectText == getChildObjectHandle_ObjectText) {
					ChildObjectHandle = hwnd;
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Collects up to 100 descendants whose class equals ObjectClass, or all descendants when
		/// it is empty. The class reaches the callback as Param through EnumChildWindows, not
		/// through the static field.
		/// </summary>
		private static int[] getChildObjectHandles(int hwnd, string ObjectClass)  {
			ChildObjectHandles = new int[100];
			indexChildObjectHandles = 0;
			ChildObjectHandle = -99;
			getChildObjectHandle_ObjectClass = ObjectClass;
			CallBack cbk = new CallBack(enumChildObjects); 
			EnumChildWindows(hwnd, cbk, ObjectClass);
			return ChildObjectHandles;
		}
		
		private static bool enumChildObjects(int hwnd, string Param) {
			System.Text.StringBuilder sbWindowClass = new System.Text.StringBuilder(150, 255);
			GetClassName(hwnd, sbWindowClass,150);
			
			string childObjectClass = Convert.ToString(sbWindowClass);
			if(Param=="Button"){
				childObjectClass = childObjectClass.Replace("&","");
			}
			if (childObjectClass == Param || Param=="") {
				// Matches past the 100th are dropped, but enumeration still runs to the end.
				if (indexChildObjectHandles < 100) {
					ChildObjectHandles[indexChildObjectHandles] = hwnd;
					indexChildObjectHandles += 1;
					return true;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Lists the titles of all top-level windows that have a non-empty title, hidden windows
		/// included. Each title is prefixed by ';', so two windows give ';A;B' and none gives an
		/// empty string.
		/// </summary>
		public static string GetActiveWindows() { 
			activeWindows = "";
			EnumWindows(new CallBack(enumActiveWindows), "");
			return activeWindows;
		}
		
		private static bool enumActiveWindows(int hwnd, string Param) {
			System.Text.StringBuilder sbWindowText = new System.Text.StringBuilder(50,255);
			// The 50-character buffer holds at most 49 characters of title plus the terminator.
			GetWindowTextA(hwnd,sbWindowText,50);
			string temp = Convert.ToString(sbWindowText);
			if (temp!=null && temp!="") {
				activeWindows = activeWindows + ";" + temp;
			}

			return true;
		}
		
		/// <summary>
		/// Stops at the top-level window equal to Param and stores its title, up to 49 characters,
		/// in WindowName.
		/// </summary>
		private static bool enumGetWindowName(int hwnd, int Param) {
			if (hwnd==Param) {
				System.Text.StringBuilder sbWindowText = new System.Text.StringBuilder(50,255);
				GetWindowTextA(hwnd,sbWindowText,50);
				WindowName = sbWindowText.ToString(0,sbWindowText.Length);
				return false;
			} else {
				return true;
			}
		}
		/// <summary>
		/// Only top-level windows are enumerated, so a child handle is never found directly. In
		/// that case the method tries once more with the immediate parent, and returns an empty
		/// string if that also fails.
		/// </summary>
		public static string GetWindowName(int hwnd) {
			WindowName = "";
			CallBack2 cb2 = new CallBack2(enumGetWindowName);
			EnumWindows(cb2, hwnd);
			if(WindowName==""){
				int parenthwnd = GetParent(hwnd);
				EnumWindows(cb2, parenthwnd);
			}
			return WindowName;
		}
		
		
	}
}

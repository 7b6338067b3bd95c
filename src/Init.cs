/*
 * Sets up the Windows client once when the scene wakes. It records version numbers, client type
 * and platform in Global. Outside the editor it resizes the game window and repositions it through
 * Win32 calls. Inside the editor it clears PlayerPrefs instead. It then turns on Global.DebugMode
 * if the debug file asks for it.
 */
using UnityEngine;
using System;
using System.IO;

using System.Runtime.InteropServices;

using UnityEngine.UI;


public class Init : MonoBehaviour
{
	/// <summary>
	/// Screen coordinates for the window's top-left corner. The x and y values are truncated to int
	/// when passed to SetWindowPos.
	/// </summary>
	public Rect screenPosition;



	[DllImport("user32.dll",EntryPoint="SetWindowLong")]
	private  static extern IntPtr SetWindowLong(IntPtr hwnd, int nIndex, int dwNewLong);
	[DllImport("user32.dll", EntryPoint="SetWindowPos")]
	private static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
	[DllImport("user32.dll",EntryPoint="GetForegroundWindow")]
	private  static extern IntPtr GetForegroundWindow();
				
	private  const uint SWP_SHOWWINDOW = 0x0040;
	private  const int GWL_STYLE  = -16;
	private  const int WS_BORDER  = 1;
	private  const int WS_POPUP = 0x800000;
	void Awake()
	{
		Global.MajorVer = 4;
		Global.MinorVer = 16;
		Global.RevisionVer = 0;

			
		bool bFullScreen = false;
		Global.ClinetType = 1;
		Global.Platform = "win";
		if(!Application.isEditor)
		{
			bFullScreen = true;
		}

		if(bFullScreen)
		{
			// Set the initial window size
			Resolution[] resolutions = Screen.resolutions;
			// Takes the last entry of Screen.resolutions. Passing false keeps Unity windowed, so
			// the style and placement below come from Win32 instead.
			Screen.SetResolution(resolutions[resolutions.Length-1].width, resolutions[resolutions.Length-1].height, false);
			// The foreground window is taken to be the game window at Awake time.
			SetWindowLong(GetForegroundWindow(),GWL_STYLE, 1);
			SetWindowPos(GetForegroundWindow(),0,(int)screenPosition.x,(int)screenPosition.y,Screen.currentResolution.width,Screen.currentResolution.height,SWP_SHOWWINDOW);


		}
		else
		{
			// In the editor every run starts with empty PlayerPrefs.
			PlayerPrefs.DeleteAll();
			Debug.Log("======================PlayerPrefs  DeleteAll===================");
		}
		if (File.Exists(Global.DebugFile))
		{ 
			string config = File.ReadAllText(Global.DebugFile);
			// A plain substring test, so the text can appear anywhere in the file. Without it,
			// DebugMode keeps whatever value it already had.
			if (config.IndexOf("DEBUGMODE=1") != -1)
				Global.DebugMode = 1;
		}
	}   
}

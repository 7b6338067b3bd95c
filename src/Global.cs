/*
 * Keeps the app's shared settings as statics (version, debug mode and its config file, voice
 * server, user and voice list) plus logging helpers that write to Unity's Debug console.
 */
using UnityEngine;
using System.Collections.Generic;

public class Global{

	public static int MajorVer;
	public static int MinorVer;
	public static int RevisionVer;
	public static int ClinetType;
	public static string Platform;

	public static int DebugMode=0;
	public static string DebugFile="config.txt";

	// Ends in "/"; the caller sets it.
	public static string VoiceServer;

	public static UserInfo User=new UserInfo();
	public static List<VoiceInfo> VoiceList=new List<VoiceInfo>();

	public class UserInfo{
		public string VoiceEngine;
		public int EnableVoiceSlow;
	}
	public class VoiceInfo{
		public string VoiceName;
	}

	public static void Log(string msg){
		// Only Log is gated, and only a DebugMode of exactly 1 opens it; warnings and errors
		// always print.
		if(DebugMode==1)
			Debug.Log(msg);
	}
	public static void Warn(string msg){
		Debug.LogWarning(msg);
	}
	public static void Error(string msg){
		Debug.LogError(msg);
	}
}

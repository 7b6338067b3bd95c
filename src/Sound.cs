/*
 * Static audio helpers for playing, stopping and loading clips from Resources. DownNetAudio walks
 * WordIdQueue. For each word it downloads missing MP3s from Global.VoiceServer and converts them
 * with NAudio to WAV files under persistentDataPath. It then loads the WAVs back through file URLs
 * into AudioClips on the word and its first two sentences. GetWordPath and GetSenPath build those
 * paths and create the folders. IsDownComplete reports when the walk has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;

public class Sound{

	/// <summary>
	/// Set true at the end of DownNetAudio. No code here resets it.
	/// </summary>
	public static bool IsDownComplete=false;

	public static List<int> WordIdQueue= new List<int>();

	/// <summary>
	/// Target for CreatFile, which overwrites it. It must be assigned before that call.
	/// </summary>
	public static FileInfo file;

	public static void Play(AudioSource audio){
		try
		{
			if(audio.clip!=null)
			{
				audio.Play();
			}
			else
				Global.Warn("play clip is null");
		}catch(Exception e){
			Global.Error("Play Error"+e.ToString());
		}
	}   
	public static void LoadChar(AudioSource audio,string c){
		try
		{
			string voiceSet = string.Empty;              
			// Maps each voice engine to one of three built-in character sets; any other engine
			// leaves voiceSet empty and loads from "audio//char/".
			if(Global.User.VoiceEngine=="paul")
			{
				voiceSet="paul";
				
			}
			else if(Global.User.VoiceEngine=="kate")
			{
				voiceSet="kate";
			}
			else if(Global.User.VoiceEngine=="bridget")
			{
				voiceSet="bridget";
			}
			else if(Global.User.VoiceEngine=="emily")
			{
				voiceSet="bridget";
			}
			else if(Global.User.VoiceEngine=="nancy")
			{
				voiceSet="kate";
			}
			else if(Global.User.VoiceEngine=="alice")
			{
				voiceSet="bridget";
			}

			// For example, engine "kate" and c "a" load "audio/kate/char/a". A missing resource
			// leaves clip null.
			audio.clip = Resources.Load<AudioClip>("audio/"+voiceSet+"/char/"+c);			
		}catch(Exception e){
			Global.Error("LoadChar: "+e.ToString());
			audio.clip = null;
		}
	}
	public static void LoadLocalAudio(AudioSource audio,string resName){
		try
		{
		   audio.clip = Resources.Load<AudioClip>("audio/"+resName);			
		}catch(Exception e){
			Global.Error("LoadChar: "+e.ToString());
			audio.clip = null;
		}
	}

	//调入单词发音
	public static IEnumerator DownNetAudio(bool isPreload)
	{
		// i is the 1-based queue position. A preload pass handles entries 1 and 2, and a later
		// non-preload pass skips them and handles the rest.
		int i=0;
		foreach(int wId in WordIdQueue)
		{
			i++;
			if(isPreload)
			{
				if(i>2) break;
			}
			else
			{
				if(i==1 || i==2) continue;
			}

			AppData.WordInfo w = AppData.GetWordById(wId);

			string url=GetWordPath(w.Word);
			WWW www;
			// An existing WAV means the download and conversion are skipped.
			if(!File.Exists(Application.persistentDataPath+"/"+url+".wav"))
			{

				www = new WWW(Global.VoiceServer+url+".mp3");
				yield return www;
				
				// A failed request writes no WAV.
				if(www.isDone && string.IsNullOrEmpty(www.error))
				{
					Stream ms = new MemoryStream(www.bytes);
					Mp3FileReader reader = new Mp3FileReader(ms);
					WaveFileWriter.CreateWaveFile(Application.persistentDataPath+"/"+url+".wav", reader);
				}

			}
			// Reads the WAV back through a file URL to obtain an AudioClip.
			www = new WWW("file:///"+Application.persistentDataPath+"/"+url+".wav");
			
			yield return www;
			w.WordMp3=Application.persistentDataPath+"/"+url+".wav";
			w.WordAudio =www.GetAudioClip();

			// The first two sentences go through the same download, convert and load steps as the
			// word.
			if(w.SenList.Count>0)
			{
				url=GetSenPath(w.SenList[0].SenId);
				if(!File.Exists(Application.persistentDataPath+"/"+url+".wav"))
				{
					
					www = new WWW(Global.VoiceServer+url+".mp3");
					yield return www;
					
					if(www.isDone && string.IsNullOrEmpty(www.error))
					{
						Stream ms = new MemoryStream(www.bytes);
						Mp3FileReader reader = new Mp3FileReader(ms);
						WaveFileWriter.CreateWaveFile(Application.persistentDataPath+"/"+url+".wav", reader);
					}

				}
				www = new WWW("file:///"+Application.persistentDataPath+"/"+url+".wav");
				
				yield return www;
				w.SenList[0].Mp3=Application.persistentDataPath+"/"+url+".wav";
				w.SenList[0].SenAudio =www.GetAudioClip();
			}
			
			if(w.SenList.Count>1)
			{
				url=GetSenPath(w.SenList[1].SenId);
				if(!File.Exists(Application.persistentDataPath+"/"+url+".wav"))
				{
					
					www = new WWW(Global.VoiceServer+url+".mp3");
					yield return www;
					
					if(www.isDone && string.IsNullOrEmpty(www.error))
					{
						Stream ms = new MemoryStream(www.bytes);
						Mp3FileReader reader = new Mp3FileReader(ms);
						WaveFileWriter.CreateWaveFile(Application.persistentDataPath+"/"+url+".wav", reader);
					}

				}
				www = new WWW("file:///"+Application.persistentDataPath+"/"+url+".wav");
				
				yield return www;
				w.SenList[1].Mp3=Application.persistentDataPath+"/"+url+".wav";
				w.SenList[1].SenAudio =www.GetAudioClip();
			}

		}
		
		// Set once the loop ends, whether or not each download succeeded.
		IsDownComplete=true;
		
	}
	
	public static void CreatFile(byte[] bytes)
	{
		Stream stream=file.Create();
		try{
			stream.Write(bytes, 0, bytes.Length);
		}finally{
			stream.Close();
			stream.Dispose();
		}
	}
	public static void Stop(AudioSource audio){
		try
		{
			if(audio.isPlaying){
				audio.Stop();
			}
		}catch(Exception e){
			Global.Error("Stop Error"+e.ToString());
		}
	}


	public static string GetWordPath(string word){
		try{
			word=word.ToLower();
			int wordId=0;
			// Matches the lowercased word against WordIdList, and the first match wins. An unknown
			// word yields id 0 and an empty path.
			foreach(AppData.WordIdInfo wInfo in AppData.WordIdList)
			{
				if(wInfo.Word==word)
				{
					wordId=wInfo.WordId;
					break;
				}

			}
			if(wordId==0)
				return string.Empty;

			// Groups ids by hundreds into a three-digit folder. For example, 1234 goes to "012"
			// and 57 goes to "000". Folders from 100 upward are not padded.
			int folder=wordId/100;
			string sDir=string.Empty;
			if(folder<10)
				sDir="00"+folder.ToString();
			else if (folder>=10 && folder<100)
				sDir="0"+folder.ToString();
			else
				sDir=folder.ToString();

			string WordSoundDir="WordSound";
			// A value of 1 selects the slow-speech tree. Any other value keeps "WordSound".
			if(Global.User.EnableVoiceSlow==0)
			{

			}
			else if(Global.User.EnableVoiceSlow==1)
			{
				WordSoundDir="WordSoundSlow";
			}
			
			string dir = WordSoundDir+"/"+Global.User.VoiceEngine+"/word/"+sDir;

			// Creates the folder so the later WAV write has a directory to land in.
			if(!Directory.Exists(Application.persistentDataPath+"/"+dir)){
				Directory.CreateDirectory(Application.persistentDataPath+"/"+dir);
			}

			// For example, "WordSound/kate/word/012/1234", without an extension.
			return dir+"/"+ wordId.ToString();
		}catch(Exception e){
			Global.Error("GetCharacterPath: "+e.ToString());
		}
		return string.Empty;
	}
	public static string GetSenPath(int senId){
		try{
			int folder=senId/100;
			string sDir=string.Empty;
			if(folder<10)
				sDir="00"+folder.ToString();
			else if (folder>=10 && folder<100)
				sDir="0"+folder.ToString();
			else
				sDir=folder.ToString();
			
			string WordSoundDir="WordSound";
			if(Global.User.EnableVoiceSlow==0)
			{
				
			}
			else if(Global.User.EnableVoiceSlow==1)
			{
				WordSoundDir="WordSoundSlow";
			}

			string dir = WordSoundDir+"/"+Global.User.VoiceEngine+"/sen/"+sDir;
			
			if(!Directory.Exists(Application.persistentDataPath+"/"+dir)){
				Directory.CreateDirectory(Application.persistentDataPath+"/"+dir);
			} 
			
			// For example, sentence 345 gives "WordSound/kate/sen/003/345".
			return dir+"/"+ senId.ToString();
		}catch(Exception e){
			Global.Error("GetSenPath: "+e.ToString());
		}
		return string.Empty;
	}

			 
	/// <summary>
	/// Returns the voice if it appears in Global.VoiceList, and otherwise the first entry. An empty
	/// list throws at index 0.
	/// </summary>
	public static string LoadCorrectVoice(string voice){
		foreach(Global.VoiceInfo vInfo in Global.VoiceList)
		{
			if(voice==vInfo.VoiceName)
			{
				Global.Log("Sound GetCorrectVoice : "+vInfo.VoiceName);
				return vInfo.VoiceName;
			}
		}
		
		Global.Log("Sound GetCorrectVoice : " + Global.VoiceList[0].VoiceName);
		return Global.VoiceList[0].VoiceName;
	}

	

}

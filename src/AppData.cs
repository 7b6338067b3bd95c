/*
 * Holds the loaded words in static lists: WordIdList pairs each word with its id, and WordList
 * holds each word with its sentences, audio paths and clips, searched by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppData{

	public class WordIdInfo{
		public string Word;
		public int WordId;
	}
	public class SenInfo{
		public int SenId;
		public string Mp3;
		public AudioClip SenAudio;
	}
	public class WordInfo{
		public int WordId;
		public string Word;
		public string WordMp3;
		public AudioClip WordAudio;
		public List<SenInfo> SenList=new List<SenInfo>();
	}

	public static List<WordIdInfo> WordIdList=new List<WordIdInfo>();
	public static List<WordInfo> WordList=new List<WordInfo>();

	/// <summary>
	/// Linear scan; on duplicate ids the first wins, and null comes back when none matches.
	/// </summary>
	public static WordInfo GetWordById(int id){
		foreach(WordInfo w in WordList)
		{
			if(w.WordId==id)
				return w;
		}
		return null;
	}
}

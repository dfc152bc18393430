/*
 * Loads greeting lines for the captured character's current chapter from a Resources text file
 * into load_character. Start reads the character and chapter from DataManager, then get_serif_data
 * skips earlier chapters and keeps the next SERIF_NUM lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterTap : MonoBehaviour
{
	private const int SERIF_NUM = 3;	// セリフの数

	private struct LoadCharacter
	{
		private int CharacterFacial;
		private string CharacterSerif;
		public LoadCharacter(int facial, string serif) { CharacterFacial = facial; CharacterSerif = serif; }
	};

	[SerializeField]
	private Vector2 character_pos;
	[SerializeField]
	private GameObject character;

	private int Chapter;
	private SaveDataConstNumber.CharacterName CaptureCharacter;
	LoadCharacter[] load_character;

	// Start is called before the first frame update
	void Start()
	{
		load_character = new LoadCharacter[SERIF_NUM];

		// どのキャラクターが選ばれてるか取得
		CaptureCharacter = DataManager.CharacterData.GetCaptureCharacter();
		// 対応したキャラクターのプレイ状況を取得
		Chapter = DataManager.StoryData.GetCurrentStory(CaptureCharacter)[0];

		// 挨拶データを取得
		get_serif_data(Chapter, CaptureCharacter);
	}
	private void get_serif_data(int chapter, SaveDataConstNumber.CharacterName capture_character)
	{
		TextAsset t = Resources.Load("HomeBoy/" + capture_character + "_Home") as TextAsset;
		if (t == null) return;
		System.IO.StringReader tr = new System.IO.StringReader(t.text);
		for (int i = 0; i < (chapter - 1) * SERIF_NUM && tr.Peek() > -1; i++) tr.ReadLine();
		for (int i = 0; i < SERIF_NUM && tr.Peek() > -1; i++) load_character[i] = new LoadCharacter(i, tr.ReadLine().Split(',')[7]);
	}
}

/*
 * Loads a static table of localized words from a CSV resource and resolves them by Id or by
 * category pair, returning English or Japanese text for the current language. One persistent
 * instance loads the saved language and the table in Awake. ChangeLanguage saves the choice and
 * posts UPDATE_WORD so listeners redraw.
 */
using UnityEngine;


public class WordManager : MonoBehaviour {
	
	/// <summary>
	/// LoadWordSave sets the saved language (JP when none is saved) in Awake, so EN only holds until then.
	/// </summary>
	public static LANGUAGE_TYPE currentLanguage = LANGUAGE_TYPE.EN;	
	
	
	static WordManager instance;
	public static WordManager Instance { get { return instance; } set {} }
	static Word[] words;
	
	string KeyStoreLanguage = "CurrentLanguage";
	
	void Awake() {
		if(instance == null) {
			instance = this;
			LoadWordSave();
			LoadCsv();
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate(this);
		}
	}
	
	void LoadCsv()
	{
		TextAsset bindata = Resources.Load("CSV/mst_Word") as TextAsset;
		//split the items
		string[,] grid = CSVReader.SplitCsvGrid(bindata.text);
		
		// The grid is indexed [column, row] with row 0 as the header. Columns 0 to 4 are Id,
		// Category, IdCategory, En and JP, and an upper row bound of 11 yields 10 words from rows
		// 1 to 10.
		words = new Word[grid.GetUpperBound(1) - 1];
		for(int i = 1 ; i < grid.GetUpperBound(1) ; i++) {
			words[i - 1].Id = int.Parse(grid[0,i]);
			words[i - 1].Category = int.Parse(grid[1,i]);
			words[i - 1].IdCategory = int.Parse(grid[2,i]);
			words[i - 1].En = grid[3,i];
			words[i - 1].JP = grid[4,i];
		}
	}
	
	void LoadWordSave()
	{
		currentLanguage = (LANGUAGE_TYPE) PlayerPrefs.GetInt(KeyStoreLanguage, (int) LANGUAGE_TYPE.JP);
	}
	
	void AddWord(string[] item, int id)
	{
		words[id].Id = int.Parse(item[0]);
		Debug.Log(id.ToString());
		words[id].Category = int.Parse(item[1]);
		words[id].IdCategory = int.Parse(item[2]);
		words[id].En = item[3];
		words[id].JP = item[4];
	}
	
	
	public static string GetWord(string category, int id)
	{
		// Returns only a placeholder, such as "not found ui3" for category ui and id 3.
		string word = "not found "+ category + id;
		return word;
	}

	public static Word GetWord(int category, int id)
	{
		for(int i = 0; i < words.Length; i++) {
			if(words[i].Category == category && words[i].IdCategory == id) {
				return words[i];
			}
		}
		return words[0];
	}

	public static Word GetWordById(int id)
	{
		// The binary search needs the CSV sorted ascending by Id. A missing Id falls back to the
		// first word, as in the category lookup.
		int low = 0;
		int high = words.Length - 1;
		while(low <= high) {
			int mid = (low + high) / 2;
			if(id == words[mid].Id) {
				return words[mid];
			} else if(id < words[mid].Id) {
				high = mid - 1;
			} else if(id > words[mid].Id) {
				low = mid + 1;
			}
		}
		return words[0];
	}
	
	public static string GetText(Word word)
	{
		// Any language other than EN gets the Japanese text.
		switch(currentLanguage)
		{
			case LANGUAGE_TYPE.JP:
				return word.JP;
				
			case LANGUAGE_TYPE.EN:
				return word.En;
		}
		return word.JP;
	}
	
	public void ChangeLanguage(LANGUAGE_TYPE language)
	{
		currentLanguage = language;
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_WORD, this, currentLanguage);
		PlayerPrefs.SetInt(KeyStoreLanguage, (int) currentLanguage);
	}
	
}

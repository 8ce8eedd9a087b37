/*
 * Loads resource definitions from the CSV/mst_Resource text asset, overlays saved values from
 * PlayerPrefs, and serves them as shared ResourceData objects that other components cache and
 * read. Changes through UpdateResourceValue adjust the current value and, on gains, grow the
 * final, total and max figures. That method then saves and posts UPDATE_RESOURCE with the changed
 * object. LoadInAwake must run before GetResource, since resourceDatas stays null until then. The
 * first instance to wake becomes the persistent singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour
{

	[HideInInspector]public bool m_IsMarchant = false;
	/// <summary>
	/// Each value is saved as a string under its key followed by the resource id, for example
	/// ResCurrent1 for resource 1, because PlayerPrefs has no double setter.
	/// </summary>
	string KeyResCurrent = "ResCurrent";
	string KeyResFinal = "ResFinal";
	string KeyResMax = "ResMax";
	string KeyResTotal = "ResTotal";
	private ResourceData[] resourceDatas;
	#region Singleton  
	private static ResourceManager _instance = null;
	
	public static ResourceManager Instance
	{
		get{ return _instance; }
		set{}
	}

	#endregion
	public void LoadInAwake ()
	{
		LoadCsv ();
		LoadOtherData ();
	}
	private void LoadCsv ()
	{
		TextAsset data = Resources.Load ("CSV/mst_Resource") as TextAsset;
		// Row 0 is a header. TrimEnd drops trailing newlines so no empty last row becomes a
		// record; a header plus three data lines gives an array of 3.
		string[] rows = data.text.TrimEnd().Split ('\n');
		int count = rows.Length - 1;
		resourceDatas = new ResourceData[count];
		for (int i = 1; i < rows.Length; i++) {
			string[] row = rows [i].Split (',');
			ResourceData res = new ResourceData (row);
			resourceDatas [i - 1] = res;
		}
	}
	private bool m_IsUpdateRes = false;
	private int m_Count = 0;
	private void LoadOtherData ()
	{
		for (int i = 0; i < resourceDatas.Length; i++) {
			LoadResource (resourceDatas [i]);
		}
	}
	private void SaveResource (ResourceData res)
	{
		SaveResCurrent (res);
		SaveResFinal (res);
		SaveResMax (res);
		SaveResTotal (res);
	}
	private void SaveResCurrent (ResourceData res)
	{
		PlayerPrefs.SetString (KeyResCurrent + res.Id, res.ValueCurrent.ToString ());
	}
	private void SaveResMax (ResourceData res)
	{
		PlayerPrefs.SetString (KeyResMax + res.Id, res.ValueMax.ToString ());
	}
	private void SaveResFinal (ResourceData res)
	{
		PlayerPrefs.SetString (KeyResFinal + res.Id, res.ValueFinal.ToString ());
	}
	private void SaveResTotal (ResourceData res)
	{
		PlayerPrefs.SetString (KeyResTotal + res.Id, res.ValueTotal.ToString ());
	}
	private void LoadResource (ResourceData res)
	{
		// Keys missing from PlayerPrefs leave the CSV values in place.
		if (PlayerPrefs.HasKey (KeyResCurrent + res.Id)) {
			res.ValueCurrent = double.Parse (PlayerPrefs.GetString (KeyResCurrent + res.Id));
		}
		if (PlayerPrefs.HasKey (KeyResFinal + res.Id)) {
			res.ValueFinal = double.Parse (PlayerPrefs.GetString (KeyResFinal + res.Id));
		}
		if (PlayerPrefs.HasKey (KeyResMax + res.Id)) {
			res.ValueMax = double.Parse (PlayerPrefs.GetString (KeyResMax + res.Id));
		}
		if (PlayerPrefs.HasKey (KeyResTotal + res.Id)) {
			res.ValueTotal = double.Parse (PlayerPrefs.GetString (KeyResTotal + res.Id));
		}
	}

	private void Awake ()
	{
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			// Removes only this component from a duplicate, keeping the first instance.
			DestroyImmediate (this);
		}

	}

	public ResourceData GetResource (int id)
	{
		// Linear search by Id; returns null when no row matches.
		for (int i = 0; i < resourceDatas.Length; i++) {
			if (resourceDatas [i].Id == id) {
				return resourceDatas [i];
			}
		}
		return null;
	}
	private void UpdateResValue (ResourceData res, double value)
	{
		res.ValueCurrent += value;
		// Spending more than is held clamps the current value to 0 instead of going negative.
		if (res.ValueCurrent < 0) {
			res.ValueCurrent = 0;
		}
		// Only gains count toward final and total; spending never lowers them.
		if (value > 0) {
			UpdateResFinal (res, value);
			UpdateResTotal (res, value);
			UpdateResMax (res);
			if (res.Id == 1) {
				if (res.ValueCurrent >= 10 && PlayerPrefs.HasKey (Common.KeyTutorial + 2)) {
					TutorialManager.Instance.ShowTutorial (3);
				}
				AchivementManager.Instance.UpdateValue (ACHI_TYPE.Gold_Total, res.ValueTotal);
			}
		} 
		SaveResCurrent (res);
	}
	private void UpdateResFinal (ResourceData res, double value)
	{
		// Caps the sum at 1e+300 so it stays finite; once adding would reach the cap, the value is
		// pinned there.
		if (res.ValueFinal + value < 1e+300) {
			res.ValueFinal += value;
			SaveResFinal (res);
		} else {
			res.ValueFinal = 1e+300;
			SaveResFinal (res);
			Debug.Log ("Infinity final");
		}
	}
	private void UpdateResTotal (ResourceData res, double value)
	{
		if (res.ValueTotal + value < 1e+300) {
			res.ValueTotal += value;
			SaveResTotal (res);
		} else {
			res.ValueTotal = 1e+300;
			SaveResTotal (res);
			Debug.Log ("Infinity total");
		}
	}
	private void UpdateResMax (ResourceData res)
	{
		// Max records the highest final value seen, which survives Prestige resetting final to 0.
		if (res.ValueMax < res.ValueFinal) {
			res.ValueMax = res.ValueFinal;
			SaveResMax (res);
		}
	}
	public void UpdateResourceValue (int id, double value)
	{
		ResourceData res = GetResource (id);
		UpdateResourceValue (res, value);
	}
	public void UpdateResourceValue (ResourceData res, double value)
	{
		// With m_IsMarchant set, gains of resource 1 are doubled, so +50 becomes +100; spending is
		// not affected.
		if (res != null && res.Id == 1 && m_IsMarchant == true && value > 0) {
			value *= 2;
		}
		if (res != null) {
			UpdateResValue (res, value);
			SaveResource (res);
			EventManager.Instance.PostNotification (EVENT_TYPE.UPDATE_RESOURCE, this, res);

		} else {
			Debug.LogError ("null resource");
		}
	}
	public void Prestige ()
	{
		// Resets the first CSV row rather than a looked-up id; total and max are kept.
		resourceDatas [0].ValueCurrent = 0;
		resourceDatas [0].ValueFinal = 0;
		SaveResource (resourceDatas [0]);
		EventManager.Instance.PostNotification (EVENT_TYPE.UPDATE_RESOURCE, this, resourceDatas [0]);
	}
	public void DebugGem ()
	{
		PoolGem.Instance.Show (Vector2.zero, 500, true, 10);
	}
	public void DebugGold (float value)
	{
		UpdateResourceValue (1, value);
	}
	// Update is called once per frame
	void Update ()
	{
	}
}

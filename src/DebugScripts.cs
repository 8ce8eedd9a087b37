/*
 * Debug hooks that add value to resource ids 99 and 1 through ResourceManager, or delete all
 * PlayerPrefs.
 */
using UnityEngine;

public class DebugScripts : MonoBehaviour {

	public void GetGem(float value)
	{
		ResourceManager.Instance.UpdateResourceValue(99, value);
	}

	public void GetGold(float value)
	{
		ResourceManager.Instance.UpdateResourceValue(1, value);
	}
	
	public void OnResetGame() {
		PlayerPrefs.DeleteAll();		
	}
}

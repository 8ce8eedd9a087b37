/*
 * Shows up to two cost rows, each a number text beside an icon, and colours each text by whether
 * its cost is positive. SetCost fills the rows and hides any row given a negative value. CheckCost
 * recolours a text only when its cost crosses zero, comparing against the previous costs it
 * stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostItem : MonoBehaviour {
	
	
	public Text txt1;
	public Text txt2;
	public Image icon1;
	public Image icon2;
	public GameObject go1;
	public GameObject go2;
	public LayoutElement layout1;
	public LayoutElement layout2;
	
	/// <summary>
	/// These start at -1, so the first positive cost passed to CheckCost counts as a change and
	/// turns red.
	/// </summary>
	private float currentCost1 = -1;
	private float currentCost2 = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	public void SetCost(Sprite sp1, float value1, Sprite sp2, float value2)
	{
		if(value1>= 0) {
			go1.SetActive(true);
			txt1.text = Common.ConvertNumber(value1);
			icon1.sprite = sp1;
			if(value2 >= 0) {
				go2.SetActive(true);
				txt2.text = Common.ConvertNumber(value2);
				// Both layouts take the wider text's width so the two rows line up; text widths 40
				// and 60 give both 60.
				if(txt1.preferredWidth > txt2.preferredWidth) {
					layout1.preferredWidth = txt1.preferredWidth;
					layout2.preferredWidth = txt1.preferredWidth;
				} else {
					layout1.preferredWidth = txt2.preferredWidth;
					layout2.preferredWidth = txt2.preferredWidth;
				}
			} else {
				go2.SetActive(false);
				layout1.preferredWidth = txt1.preferredWidth;
			}
			
		} else {
			go1.SetActive(false);
			if(value2 >= 0) {
				go2.SetActive(true);
				txt2.text = Common.ConvertNumber(value2);
				layout2.preferredWidth = txt2.preferredWidth;
			} else{
				go1.SetActive(false);
				go2.SetActive(false);
				Debug.Log("all cost is null");
			}
		}
		
		
			
	}
	
	public void CheckCost(float cost1, float cost2) {
		if(cost1 > 0) {
			if(currentCost1 <= 0) {
				txt1.color = Color.red;
			}
		} else {
			if(currentCost1 > 0) {
				txt1.color = Color.black;
			}
		}
		currentCost1 = cost1;
		if(cost2 > 0) {
			if(currentCost2 <= 0) {
				txt2.color = Color.red;
			}
		} else {
			if(currentCost2 > 0) {
				txt2.color = Color.black;
			}
		}
		currentCost2 = cost2;
	}
}

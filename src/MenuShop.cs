/*
 * Switches the main menu to index 3, then scrolls the shop view to its bottom over several frames.
 */
using UnityEngine;

public class MenuShop : MonoBehaviour {
	public SwitchButton mainMenu;
	public UnityEngine.UI.ScrollRect scroll;
	// Use this for initialization
	void Start () {
	
	}
	
public void GotoShop()
{
	mainMenu.OnSwitchMenu(3);
		Jump(true);
}

bool _jump;
float x;
bool _isToEnd;
	void Jump(bool toEnd){
		x = scroll.verticalNormalizedPosition;
		_jump = true;
		_isToEnd = toEnd;
	}

	// Update is called once per frame
	void Update () {
	if (_jump)
		{
			if (_isToEnd) {
				// Moves 5 normalized units per second, so a full scroll from 1 to 0 takes 0.2 s.
				x -= Time.deltaTime * 5;
				if(x<=0){
					x = 0;
					_jump = false;
				}
					
			} else {
				x += Time.deltaTime * 5;
				if(x>=1){
					x = 1;
					_jump = false;
				}
			}
			scroll.verticalNormalizedPosition=x;
		}
	}
}

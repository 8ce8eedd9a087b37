/*
 * Forwards a mouse click on this object to its CatMarchant.
 */
using UnityEngine;

public class Cat99 : MonoBehaviour {
    public CatMarchant m_CatMarchant;
    
	void Start () {
	
	}

    void OnMouseDown()
    {
        m_CatMarchant.OnClickCatMarchant();
    }
}

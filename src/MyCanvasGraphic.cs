/*
 * Turns the GraphicRaycaster on this object on or off, so the canvas only takes input while
 * something on it is shown. Start must have run before OnOpen or OnClose is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyCanvasGraphic : MonoBehaviour {

    public GameObject[] lstGo;

    GraphicRaycaster m_graphicRaycaster;
    void Start()
    {
        m_graphicRaycaster = gameObject.GetComponent<GraphicRaycaster>();
    }

    public void OnOpen()
    {
        m_graphicRaycaster.enabled = true;
    }

    public void OnClose()
    {
        // Any active object in lstGo keeps input on; the raycaster is only disabled when every one
        // of them is inactive.
        for (int i = 0; i < lstGo.Length; i++)
        {
            if (lstGo[i].activeSelf)
            {
                return;
            }
        }
        m_graphicRaycaster.enabled = false;
    }


}

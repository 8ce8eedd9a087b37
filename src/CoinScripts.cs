/*
 * Moves a pooled coin sprite through a list of waypoints and, on reaching the last, adds its value
 * to resource IdResource, hides itself and plays the gold sound. Move picks the sorting layer and
 * starts the path; Update advances one waypoint at a time.
 */
using UnityEngine;

public class CoinScripts : MonoBehaviour {
    public SpriteRenderer m_Sprite;
    public string Layer1;
    public string Layer2;
    public int m_IntLayer1;
    public int m_IntLayer2;
    private double m_coin;
    private bool isStartMove;
    private Vector2[] lstPoints;
    private int id;
    private int numberOfPoints;
    [SerializeField]
    private int IdResource;
    private float Speed = 10;
    public void Move(Vector2[] lst,double coin,bool isTop) {
        if (isTop) {
            m_Sprite.sortingLayerName = Layer2;
        }else {
            m_Sprite.sortingLayerName = Layer1;
        }
        lstPoints = lst;
        id = 0;
        m_coin = coin;
        numberOfPoints = lstPoints.Length;
        isStartMove = true;
        transform.position = lstPoints[id];
        gameObject.SetActive(true);
    }

    void Update() {
        if (isStartMove) {
            transform.position = Vector3.MoveTowards(transform.position,lstPoints[id],Time.deltaTime*Speed);
            // Exact Vector2 equality works because MoveTowards returns the target itself once it
            // is within the step; id then moves to the next waypoint, and past the last one the
            // coin pays out.
            if ((Vector2)transform.position == lstPoints[id]) {
                id++;
                if (id >= numberOfPoints) {
                    ResourceManager.Instance.UpdateResourceValue(IdResource,m_coin);
                    gameObject.SetActive(false);
                    isStartMove = false;
                    SoundScripts.Instance.PlayGold();
                }
            }
        }  
    }
}

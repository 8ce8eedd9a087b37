/*
 * Builds the walkable map for a stage. Each block of five stage ids selects one set of point, box
 * and background prefabs. Each Pointer is then linked to every other Pointer it can reach by a 2D
 * line that no collider blocks. The box prefab exists only while those links are computed and is
 * destroyed right after, so its colliders shape the graph and nothing else. Cats then call
 * GetRandomePoint for a spawn point and GetNextPointer to wander along the links.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildMapManager : MonoBehaviour {

    public Transform[] lstCatMarchant;
    public GameObject[] lstBox;
    public GameObject[] lstPoint;
    public GameObject[] lstBg;
    Pointer[] lstPos;
    public GenerateCatAuto GenCat;
    public static BuildMapManager Instance;

    [HideInInspector]
    public Transform m_TranformCatMarchant;

    GameObject PosObject;
    GameObject BoxObject;
    GameObject BgrObject;

    void Awake(){
        Instance = this;
    }

    public void BuildMap(int stageId)
    {
        // Stages 0–4 map to index 0 and stages 5–9 to index 1; for example, stage 12 gives
        // floor(2.4) = 2.
        int index = (int)Mathf.Floor(stageId / 5f);

        if (PosObject != null)
        {
            Destroy(PosObject);
        }

        PosObject = Instantiate(lstPoint[index]);
        // The point container is deactivated at once; its Pointers are still read below for their
        // positions.
        PosObject.SetActive(false);
        lstPos = PosObject.GetComponentsInChildren<Pointer>();
        BoxObject = Instantiate(lstBox[index]);
        if (BgrObject != null) Destroy(BgrObject);
        BgrObject = Instantiate(lstBg[index]);
        // BuildParth must run after BoxObject is instantiated and before it is destroyed below, so
        // the box colliders can block the links.
        BuildParth();

        m_TranformCatMarchant = lstCatMarchant[index];

        Destroy(BoxObject);
    }

    void BuildParth()
    {
        // For n points this casts n·(n−1) lines, and links are computed separately for each
        // direction. A point with no clear line to any other is logged by name, and GetNextPointer
        // needs every list to be non-empty.
        for (int i = 0; i < lstPos.Length; i++)
        {
            lstPos[i].lstPosNext = new List<Pointer>();
            for (int j = 0; j < lstPos.Length; j++)
            {
                if (i != j)
                {
                    RaycastHit2D hit = Physics2D.Linecast(lstPos[i].transform.position, lstPos[j].transform.position);
                    // Linecast returns a hit that tests false when no collider lies between the
                    // two positions, so j counts as reachable from i.
                    if (!hit)
                    {
                        lstPos[i].lstPosNext.Add(lstPos[j]);
                    }
                }
            }
            if(lstPos[i].lstPosNext.Count==0){
                Debug.LogError(lstPos[i].name);
            }
        }
    }

    public Pointer GetRandomePoint()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length−1 can be chosen.
        int index = Random.Range(0, lstPos.Length);
        return lstPos[index];
    }

    public Pointer GetNextPointer(Pointer p){
        int index = Random.Range(0,p.lstPosNext.Count);
        return p.lstPosNext[index];
    }
}

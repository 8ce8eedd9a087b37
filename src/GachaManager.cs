using UnityEngine;
public class GachaManager : MonoBehaviour
{
    GachaData[] gachas;
    GachaShop[] gachashops;

    //singleton
    static GachaManager instance = null;

    public static GachaManager Instance {
        get { return instance; }
        set { instance = value; }
    }

    void Awake()
    {
        // Only the first instance keeps the tables; a later duplicate removes this component in
        // the same frame.
        if (instance == null) {//đảm bảo chỉ có 1 Update duy nhất trong game
            instance = this;
            DontDestroyOnLoad(gameObject);//đảm bảo instance này ko bị xóa khi chuyển màn
            LoadCsv();
            LoadCsvGachaShop();
        } else {
            DestroyImmediate(this);
        }
    }

    void LoadCsv()
    {
        TextAsset loadtext = Resources.Load("CSV/mst_Gacha") as TextAsset;
        // Row 0 is the header, so the array holds one entry per line after it; trailing line breaks
        // are dropped first.
        string[] strs = loadtext.text.TrimEnd().Split('\n');
        int lengthArr = strs.Length - 1;
        gachas = new GachaData[lengthArr];
        for (int i = 1; i < strs.Length; i++) {
            string[] loadArr = strs[i].Split(',');
            GachaData gacha = new GachaData(loadArr);
            gachas[i - 1] = gacha;
        }
    }
    /// <summary>
    /// Weighted pick: a roll of 0.7 against weights 0.5, 0.3, 0.2 lands in the second entry because
    /// 0.5 &lt;= 0.7 &lt; 0.8.
    /// </summary>
    public GachaData GetGacha()
    {
        float sum = 0;
        for (int i = 0; i < gachas.Length; i++) {
            sum += gachas[i].Probability;
        }
        float ran = Random.Range(0, sum);
        sum = 0;
        for (int i = 0; i < gachas.Length; i++) {
            sum += gachas[i].Probability;
            // The inclusive float roll can equal the total: it falls to the last entry.
            if (ran < sum || i == gachas.Length - 1)
                return gachas[i];
        }
        // Reached only when the table is empty.
        return null;
    }
    void LoadCsvGachaShop()
    {
        TextAsset loadtext = Resources.Load("CSV/mst_GachaShop") as TextAsset;
        string[] strs = loadtext.text.TrimEnd().Split('\n');
        int lengthArr = strs.Length - 1;
        gachashops = new GachaShop[lengthArr];
        for (int i = 1; i < strs.Length; i++) {
            string[] loadArr = strs[i].Split(',');
            GachaShop gachaShop = new GachaShop(loadArr);
            gachashops[i - 1] = gachaShop;
        }
    }
    /// <summary>
    /// Linear search by Id; returns null when no row matches.
    /// </summary>
    public GachaShop GetGachaShop(int id)
    {
        for (int i = 0; i < gachashops.Length; i++) {
            if (gachashops[i].Id == id)
                return gachashops[i];
        }
        return null;
    }

    
}

/*
 * Formats large numbers with suffixes read from a CSV table. The persistent singleton loads the
 * table once in Awake into static arrays: num holds thresholds and lb holds labels. Convert and
 * ConvertSplit find the largest threshold not above the value, divide by it, and add that
 * threshold's label. ConvertSplit returns the number and the label separately.
 */
using UnityEngine;
using System;


[Serializable]
public struct MyString
{
    public string s1;
    public string s2;
}

public class Carry : MonoBehaviour
{

    /// <summary>
    /// The searches assume the thresholds ascend by row and that there are at most 100 rows.
    /// </summary>
    private static double[] num = new double[100];
    private static string[] lb = new string[100];

    private static Carry instance = null;
    public static Carry Instance
    {
        get
        {
            return instance;
        }
        set { }
    }

    void Awake()
    {
        if (instance == null) //检测实例是否存在
        {
            instance = this;
            DontDestroyOnLoad(gameObject); //跳转后这个还存在
            LoadCsv();
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    private void LoadCsv()
    {
        TextAsset itemList = Resources.Load("CSV/mst_Carry") as TextAsset;

        // TrimEnd drops a trailing newline, so no empty row is parsed. Row 0 is a header, so file
        // row i fills slot i-1.
        string[] txt = itemList.text.TrimEnd().Split('\n');

        for (int i = 1; i < txt.Length; i++)
        {
            string[] dataRow = txt[i].Split(',');

            num[i - 1] = double.Parse(dataRow[0]);

            lb[i - 1] = dataRow[1];
        }
    }

    void Start()
    {

    }

    public static string Convert(double x)
    {
        int index = 0;
        // A coarse pass checks every tenth entry from 89 downward. If x lies between num[23] and
        // num[24], entries 89 down to 29 fail and 19 passes, so index is 19. The fine pass then
        // scans 29 down to 19 and matches 23.
        for (int i = 89; i >= 0; i -= 10)
        {
            if (x >= num[i])
            {
                index = i;
                break;
            }
        }

        for (int i = index + 10; i >= index; i--)
        {
            if (x >= num[i])
            {
                double temp = x / num[i];

                temp = Math.Round(temp, 2);

                return string.Format("{0:#.00}{1}", temp, lb[i]);
            }
        }

        // Reached when x is below num[0]; the value is printed rounded, with no suffix.
        return Math.Round(x, 2).ToString();
    }

    public static string ConvertToPercent(double x)
    {
        // Scales a fraction before formatting, so 0.5 becomes 50.
        x *= 100;

        return Convert(x);
    }

    public static MyString ConvertSplit(double x)
    {
        MyString s;

        int index = 0;
        for (int i = 89; i >= 0; i -= 10)
        {
            if (x >= num[i])
            {
                index = i;
                break;
            }
        }

        for (int i = index + 10; i >= index; i--)
        {
            if (x >= num[i])
            {
                double temp = x / num[i];

                temp = Math.Round(temp, 2);
                // Rounding can reach 1000, as 999.999 does. It moves to the next suffix as 1.00,
                // assuming that entry is 1000 times larger; the last suffix has none after it.
                if (temp >= 1000 && i + 1 < lb.Length)
                {
                    temp = 1;
                    i = i + 1;

                }

                s.s1 = string.Format("{0:#.00}", temp);
                s.s2 = lb[i];

                return s;
            }
        }

        // Below the smallest threshold the value is truncated to an integer and the label is
        // empty.
        s.s1 = ((int)x).ToString();
        s.s2 = string.Empty;
        return s;
    }

}

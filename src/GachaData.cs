using UnityEngine;

public class GachaData
{
    /// <summary>
    /// Reads only the first seven columns; a shorter row or a non-numeric cell throws.
    /// </summary>
    public GachaData(string[] item)
    {
        Id = int.Parse(item[0]);
        ClassMain = int.Parse(item[1]);
        ClassSub = int.Parse(item[2]);
        EffectClass = int.Parse(item[3]);
        EffectId = int.Parse(item[4]);
        EffectBase = int.Parse(item[5]);
        // Parsed with the table's own number format, whatever the device's culture.
        Probability = float.Parse(item[6], System.Globalization.CultureInfo.InvariantCulture);
    }


    /// <summary>
    /// ID
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 분류(메인)-> LEV.GROUP
    /// </summary>
    public int ClassMain { get; set; }
    /// <summary>
    /// 분류(세부)-->Lev1 일반   
    /// </summary>
    public int ClassSub { get; set; }


    /// <summary>
    /// Class 1은 장비(선택 선택 액티브), 2는 인물 (병영), 3은 기본(핵심)
    /// </summary>
    public int EffectClass { get; set; }


    /// <summary>
    /// 원하는 id 값을 써줘라
    /// </summary>
    public int EffectId { get; set; }
    /// <summary>
    /// 인물[원하는수치만큼 상승] ,
    /// </summary>
    public int EffectBase { get; set; }

    /// <summary>
    /// Not read from the row; like Guaranty it starts at 0.
    /// </summary>
    public int EffectFinal { get; set; }

    /// <summary>
    /// 확률적으로 레벨 업 시키기 위한 변수 reset할때 초기화해줘야함
    /// </summary>
    public int Guaranty { get; set; }


    public float Probability { get; set; }
}

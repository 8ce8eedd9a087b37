using UnityEngine;

/// <summary>
/// 도전 과제 데이터
/// </summary>
public class AchivementData
{
    /// <summary>
    /// Expects at least eight numeric columns in this order; a shorter row or a non-numeric cell
    /// throws.
    /// </summary>
    public AchivementData(string[] item)
    {
        Id = int.Parse(item[0]);
        ClassMain = int.Parse(item[1]);
        ClassSub = int.Parse(item[2]);
        EffectClass = int.Parse(item[3]);
        EffectId = int.Parse(item[4]);
        EffectBase = int.Parse(item[5]);
        ConditionId = int.Parse(item[6]);
        // The only fractional column, parsed with the table's own number format.
        ConditionBase = double.Parse(item[7], System.Globalization.CultureInfo.InvariantCulture);
        // Every record starts as not completed, whatever the row holds.
        IsComplete = 0;

    }

    /// <summary>
    /// ID
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 분류(메인)-> GLOBAL RANK
    /// </summary>
    public int ClassMain { get; set; }
    /// <summary>
    /// 분류(세부)-->병정 , 제작소.......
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
    /// 컨디션 아이디-->container값에서 빼서 변화시킬때 사용
    /// </summary>
    public int ConditionId { get; set; }

    public double ConditionBase { get; set; }

    /// <summary>
    /// 성공했는지 1 은 성공 0은 실패 
    /// </summary>
    public int IsComplete { get; set; }

   
}

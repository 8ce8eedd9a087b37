/*
 * Shared static constants (store keys, id column names and the level cap) plus helpers that format
 * numbers and durations for the UI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Common : MonoBehaviour {
    public static string AppVersion = "1.0.0";

    public static string UrlRateIos = "itms-apps://itunes.apple.com/app/id0000000000";
    public static string UrlRateAndroid = "market://details?id=com.example.catplanet";

    public static string UrlIos = "https://catplanet.example/ios";
    public static string UrlAndroid = "https://catplanet.example/android";
    public static string UrlStore = "http://catplanet.example/store";

    public static string WordMaterial = "material_id";
    public static string WordBuilding = "build_id";
    public static string WordTech = "tech_id";
    public static string WordWorkShop = "work_id";
    public static string WordCiv = "civ_id";
    public static string WordCat = "cat_id";
    public static string WordJob = "job_id";
    public static string WordTrade = "work_id";
    public static string WordNew = "new_id";
    public static int MaxLevel = 3000;

    public static string KeyTutorial = "Tutorial";

    /// <summary>
    /// Groups digits in threes separated by spaces and trims the leading spaces, so 1234567 becomes
    /// "1 234 567". Zero is handled first because the "#" placeholder prints nothing for 0.
    /// </summary>
    public static string ConvertNumber(float num){
        if (num == 0) {
            return num.ToString();
        }
        return num.ToString ("### ### ###").Trim();
    }

    /// <summary>
    /// For example, 125 gives "02:05"; minutes are not capped at 59.
    /// </summary>
    public static string ConvetToTime(float x){
        int phut = (int)(x / 60f);
        int giay = (int)(x % 60f);

        return string.Format ("{0:00}:{1:00}", phut, giay);
    }

    /// <summary>
    /// Truncates to whole seconds: 3725.9 gives "01:02:05", and hours can grow past two digits.
    /// </summary>
    public static string ConvetToHour(float x){
        int _x = (int)x;
        int hour = _x/3600 ;
        int chuhour = _x%3600;
        int phut = chuhour / 60;
        int giay = (chuhour)%60;

        return string.Format ("{0:00}:{1:00}:{2:00}", hour, phut, giay);
    }

    /// <summary>
    /// Shows days:hours:minutes and drops the seconds: 90061 gives "01:01:01".
    /// </summary>
    public static string ConVertToDay(float x){
        int _x = (int)x;
        int day = _x/(86400);
        _x = _x%(86400);
        int hour = _x / 3600;
        _x = _x%(3600);
        int phut = _x / 60;

        return  string.Format ("{0:00}:{1:00}:{2:00}", day, hour, phut);
    }

    public static double Floor(double x){
        return Math.Floor (x);
    }
}

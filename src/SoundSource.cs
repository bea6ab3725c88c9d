/*
 * Holds the names of the click sounds as static strings.
 */
using UnityEngine;

public class SoundSource {
    public static string Click = "CLICK";
    public static string CLICK_OUT = "CLICK_OUT";
    public static string CLICK_YES = "CLICK_YES";
    public static string CLICK_NO = "CLICK_NO";
    public static string CLICK_Paper = "CLICK_Paper";
}

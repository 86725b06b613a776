/*
 * Static fields pass the selected replay's filename, data and difficulty text between scenes.
 */
using UnityEngine;

public class ReplayInfo {
    public static string filename;
    public static string data;
    public static string difLevel;
}

/*
 * Records a start time and only the first SetTime value (-1 marks it unset, so later calls are
 * ignored); Measure returns end minus start.
 */
using UnityEngine;

public class InitTime
{
    private static float startTime;
    private static float endTime = -1f;
    
    public static void SetStartTime(float time)
    {
        startTime = time;   
    }
    
    public static void SetTime(float time)
    {
        if(endTime == -1f)
        {
            endTime = time;    
        }
    }
    
    public static float Measure()
    {
        return endTime - startTime;
    }
}

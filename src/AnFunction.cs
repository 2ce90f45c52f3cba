/*
 * Holds a static event hook whose PushEvent ignores the content it receives.
 */
using UnityEngine;

public static class AnFunction
{
    public static void PushEvent(string content){
        
    }
}

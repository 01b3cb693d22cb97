/*
 * Accesses the GameManager singleton from Awake, when this object wakes.
 */
using UnityEngine;

using com.adobe.mobile;

public class Bootstrap : Singleton<Bootstrap>
{
    void Awake()
    {
        GameManager gm = Singleton<GameManager>.Instance;
    }
}

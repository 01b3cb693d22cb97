/*
 * A static class whose static constructor is empty, so accessing it performs no setup.
 */
using UnityEngine;

public static class InitOnLoad
{
    static InitOnLoad()
    {
    }
}

// Stand-in for the game's loading screen; the game calls LevelAnimationComplete when a level's loading animation ends.
using System.Runtime.CompilerServices;
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
    // Not inlined, so the Harmony postfix on it always runs.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LevelAnimationComplete()
    {
    }
}

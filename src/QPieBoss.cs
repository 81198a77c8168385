using System.Collections;
using UnityEngine;

/// <summary>
/// The Q-Pie boss. Its flying phase starts once Ern carries both Bob and Rick.
/// </summary>
public class QPieBoss : MonoBehaviour
{
    public void StartFlyingPhaseVoid()
    {
        StartCoroutine(StartFlyingPhase());
    }

    /// <summary>
    /// Takes off, then chases from the next frame on.
    /// </summary>
    IEnumerator StartFlyingPhase()
    {
        GetComponent<Animator>().Play("fly");
        yield return null;
        GetComponent<QPieChase>().enabled = true;
    }
}

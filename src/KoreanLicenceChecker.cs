/*
 * A component whose Awake and Update hooks run no code.
 */
using UnityEngine;

public class KoreanLicenceChecker : MonoBehaviour
{
    private void Awake()
    {
    }

    private void Update()
    {
    }
}

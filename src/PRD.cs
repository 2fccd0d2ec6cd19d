/*
 * Holds the static chance C read by Panel.DistortionMap. StartNewPRD resets C to the first startC
 * entry and zeroes i and N, and each point sets C to a fixed value.
 */
using UnityEngine;

public class PRD : MonoBehaviour
{
    public static float C;
    static float[] startC = { 0.0038016583f, 0.0147458445f, 0.023483379f, 0.032220915f, 0.055704042f, 0.08474409f, 0.11894919f, 0.1579831f, 0.20154741f, 0.24930699f };
    static int N = 0;
    static int i = 0;

    public static void StartNewPRD()
    {

        C = startC[0];
        i = 0;
        N = 0;
    }
    public static void AddDeltaPRD()
    {
        C = 0.0068016583f;
    }
}

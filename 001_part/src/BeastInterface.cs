/*
 * Receiver that KillBeastManager forwards coin-gain tips and their positions to.
 */
using UnityEngine;

public interface BeastInterface
{
    void ShowCoinNumTips(int num, Vector3 fromPos);
}

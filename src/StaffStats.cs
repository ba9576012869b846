/*
 * Serializable trio of staff stats; the three-argument constructor stores its stamina argument as
 * maxStamina.
 */
using UnityEngine;

[System.Serializable]
public class StaffStats
{
    public int knowledge;
    public int fame;
    public int maxStamina;

    public StaffStats()
    {

    }
    public StaffStats(int newKnowledge, int newFame, int newStamina)
    {
        knowledge = newKnowledge;
        fame = newFame;
        maxStamina = newStamina;
    }
}

/*
 * Plain holder for a monster's health, attack force and speed, all defaulting to zero.
 */
using UnityEngine;

public class BaseMonsterGenerator
{
    public float health;
    public int attackforce = 0;
    public float speed = 0;
}

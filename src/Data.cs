/*
 * Serializable player and spell data classes, whose public fields, including arrays and object
 * references, Unity can serialize.
 */
using System;
using UnityEngine;
[Serializable]
public class Player
{
    public string name;
    public GameObject obj;
    public string[] items;
    public int life;
    public float damage;
    public int level;
    public MagicSpell[] spells;
}
[Serializable]
public class MagicSpell
{
    public string name;
    public UnityEngine.Object target;
}

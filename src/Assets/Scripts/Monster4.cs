/*
 * Declares Monster4, a serializable Monster adding no members.
 */
using UnityEngine;

[System.Serializable]
public class Monster4 : Monster {

}

/*
 * Declares six static key bindings for movement, interaction and jumping.
 */
using UnityEngine;

public class ConfigData : MonoBehaviour
{
    [SerializeField]
    public static KeyCode upKeyCode, downKeyCode, leftKeyCode, rightKeyCode, InteractKeyCode, JumpKeyCode; //key controlls
}

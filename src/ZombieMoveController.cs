/*
 * A component that carries only the public isDie flag.
 */
using UnityEngine;

public class ZombieMoveController : MonoBehaviour
{
    public bool isDie;
}

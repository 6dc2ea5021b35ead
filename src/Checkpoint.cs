/*
 * Links each checkpoint to the following one through next and marks the start/finish line.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public bool isStartFinish = false;
    public Checkpoint next;
}
